/*
 * Generates a maze on each of the six faces of a cube from one size value, and lets the player
 * turn the whole cube by touch. RefreshRubikMaze drives a rebuild: it resets rotation and all edge
 * bookkeeping, resizes the centre cube and outer walls, lays rows of edge cubes, then visits the
 * six face engines in order, giving each its exit cells before generating it. Faces 0 to 3 draw
 * random openings on the edges they own and hide the matching edge cubes. Later faces copy those
 * same indices, so an exit on one face meets an exit on its neighbour. One face gets a start point
 * and a different face a finish point, and both are turned into world positions, while Update
 * turns the cube by one-finger drags and two-finger twists only in the Game state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace weldatix.qmaze{
	/// <summary>
	/// Builds a maze on each of the six faces of a cube and places the edge cubes between the faces.
	/// </summary>
	public class RubikMazeEnginePrefab:MonoBehaviour
	{

		/// <summary>
		/// The six face engines, in a fixed order that RefreshRubikMaze relies on: 0 is placed on
		/// +y, 1 on -y, 2 on -x, 3 on +x, 4 on -z and 5 on +z. Edge cubes are parented to entries 0
		/// to 3, and the start and finish draws pick from indices 0 to 5, so all six entries must
		/// be assigned before a refresh.
		/// </summary>
		public List<QMazeEngine> listQMazeEngine = new List<QMazeEngine>();
		/// <summary>
		/// Six wall pieces that RefreshWall scales into a shell around the maze: 0 and 1 above and
		/// below, 2 and 3 on +z and -z, 4 and 5 on -x and +x. Fewer than six entries throws when
		/// RefreshWall indexes them.
		/// </summary>
		public List<Transform> listWallTra = new List<Transform>();

		/// <summary>
		/// The player's start position in world space after the maze is created. 
		/// Therefore, if players are using physics, they shouldn't be added to the scene until the maze generates.
		/// </summary>
		[HideInInspector]
		public Vector3 playerStartPos;
		/// <summary>
		/// Face index of the start point, drawn from 0 to 5 on each refresh.
		/// </summary>
		[HideInInspector]
		public int startMazeIndex = 0;
		/// <summary>
		/// The player's finish position in world space after the maze is created.
		/// </summary>
		[HideInInspector]
		public Vector3 playerFinishPos;
		private QMazeEngine finishMazeEngine;
		/// <summary>
		/// Face index of the finish point; it is drawn after the start face is removed from the
		/// candidates, so it never equals startMazeIndex.
		/// </summary>
		[HideInInspector]
		public int finishiMazeIndex = 0;

		[HideInInspector]
		public Dictionary<int,List<Transform>> dicOutsideCue = new Dictionary<int, List<Transform>>();

		/// <summary>
		/// Edge cube rows, one per cube edge, each holding width-2 cubes created by
		/// CreatOutsideCube. A cube's position in its list equals the cell index along that side of
		/// the owning face, which is how an exit index picks the cube to hide. The Up and Down rows
		/// belong to faces 0 and 1, and the Left and Right rows to faces 2 and 3.
		/// </summary>
		private List<Transform> listOutsideCube_UpLeft = new List<Transform>();
		private List<Transform> listOutsideCube_UpRight = new List<Transform>();
		private List<Transform> listOutsideCube_UpForward = new List<Transform>();
		private List<Transform> listOutsideCube_UpBack = new List<Transform>();

		private List<Transform> listOutsideCube_DownLeft = new List<Transform>();
		private List<Transform> listOutsideCube_DownRight = new List<Transform>();
		private List<Transform> listOutsideCube_DownForward = new List<Transform>();
		private List<Transform> listOutsideCube_DownBack = new List<Transform>();

		private List<Transform> listOutsideCube_LeftForward = new List<Transform>();
		private List<Transform> listOutsideCube_LeftBack = new List<Transform>();
		private List<Transform> listOutsideCube_RightForward = new List<Transform>();
		private List<Transform> listOutsideCube_RightBack = new List<Transform>();


		/// <summary>
		/// For each edge, the cell indices that stay open after random removal. They stay in
		/// ascending order because RemoveAt never reorders the survivors. The owning face fills a
		/// list first, and the face across that edge reads it later in the same refresh to place
		/// matching exits.
		/// </summary>
		private List<int> listExitIndex_UpLeft = new List<int>();
		private List<int> listExitIndex_UpRight = new List<int>();
		private List<int> listExitIndex_UpForward = new List<int>();
		private List<int> listExitIndex_UpBack = new List<int>();

		private List<int> listExitIndex_DownLeft = new List<int>();
		private List<int> listExitIndex_DownRight = new List<int>();
		private List<int> listExitIndex_DownForward = new List<int>();
		private List<int> listExitIndex_DownBack = new List<int>();

		private List<int> listExitIndex_LeftForward = new List<int>();
		private List<int> listExitIndex_LeftBack = new List<int>();
		private List<int> listExitIndex_RightForward = new List<int>();
		private List<int> listExitIndex_RightBack = new List<int>();

		/// <summary>
		/// Solid centre whose side RefreshWall sets to width-2.1, a little less than the width-2
		/// cells along a face.
		/// </summary>
		public Transform centerCubeTra;
		/// <summary>
		/// Template for every edge cube and corner cube; each copy is parented to a face engine, so
		/// it moves with that face.
		/// </summary>
		public Transform outsideCubePrefab;


		/// <summary>
		/// Degrees of rotation per pixel of one-finger drag; a 50-pixel horizontal swipe turns the
		/// cube 5 degrees.
		/// </summary>
		private float speed = 0.1f;   



		private Vector2 oldPos01;
		private Vector2 oldPos02;
		private Touch oldTouch0;  //上次触摸点0的位置
		private Touch oldTouch1;  //上次触摸点1的位置


		/// <summary>
		/// Touch rotation, ignored unless the game is in the Game state. Rotate is called without a
		/// Space argument, so each turn is about the cube's own local axes. The one-finger branch
		/// runs first, and the early return after it keeps single touches out of the two-finger
		/// code.
		/// </summary>
		private void Update() {
			if(GameManager.gameManagerInstace.gameState != enGameStatus.Game){
				return;
			}

			Touch newTouch1;
			Touch newTouch2;


			if(Input.touchCount == 1)
			{
				//第一点触屏
				if(Input.GetTouch(0).phase == TouchPhase.Moved)//滑动屏幕
				{
					// The horizontal delta turns the cube about its local up axis and the vertical
					// delta about its local left axis, both negated. A drag of (20, -10) pixels
					// gives -2 degrees about up and +1 degree about left.
					Vector2 deltaPos = Input.GetTouch(0).deltaPosition;//返回上一次触屏位置到本次触屏位置的增量
					//方向取反
					transform.Rotate(-Vector3.up * deltaPos.x * speed);
					transform.Rotate(-Vector3.left * deltaPos.y * speed);
				}
			}



			// Zero or one touch ends here, because the code below reads GetTouch(1).
			if (Input.touchCount <= 1)
				return;




			newTouch1 = Input.GetTouch(0);
			newTouch2 = Input.GetTouch(1);
			//第2点刚开始接触屏幕, 只记录，不做处理
			if (newTouch2.phase == TouchPhase.Began)
			{
				// Storing the pair as soon as the second finger lands gives the first twist frame
				// a baseline; without it v1 would come from whatever touches were stored during an
				// earlier gesture.
				oldTouch0 = newTouch1;
				oldTouch1 = newTouch2;
				return;
			}
			// Three or more touches pass the checks above but fall through here without turning
			// the cube and without updating the stored pair.
			if (Input.touchCount == 2) //两点触控
			{
				if(newTouch1.phase==TouchPhase.Moved||newTouch2.phase ==TouchPhase.Moved){
					//计算改变后两点位置向量
					Vector2 v2 = newTouch2.position-newTouch1.position;        
					//计算之前两点位置向量
					Vector2 v1 = oldTouch1.position-oldTouch0.position;  

					// Vector2.Angle is unsigned, from 0 to 180 degrees, so the direction comes
					// from the cross product on the next line.
					float angle = Vector2.Angle(v1, v2);   

					//叉乘，通过返回正负来得出顺时针或逆时针.在z轴的正方向看，逆时针是正向，顺时针是负向。所以就得到它的方向了
					angle*=Mathf.Sign(Vector3.Cross (v1, v2).z);      

					// The Vector2 arguments widen to Vector3 with z 0, so the cross product's z
					// component decides the sign. For example, old vector (1, 0) and new vector
					// (0, 1) give an angle of 90 and a cross z of 1, so the cube turns +90 degrees
					// about its local z axis.
					transform.Rotate(new Vector3 (0, 0, angle));

					//用最后两点的位置存储变量，供下次比较          
					oldTouch0 = newTouch1;
					oldTouch1 = newTouch2;
				}

			}
		}



		/// <summary>
		/// Reports a spread gesture by comparing the distance between the old pair of points with
		/// the distance between the new pair. It returns true only when the new distance is larger;
		/// a shrinking or unchanged distance returns false. With old points 100 apart and new
		/// points 120 apart it returns true.
		/// </summary>
		private bool IsEnlarge(Vector2 op1, Vector2 op2, Vector2 np1, Vector2 np2)
		{
			//函数传入上一次触摸两点的位置，与本次触摸两点的位置计算出用户的手势
			float leng1 = Mathf.Sqrt((op1.x - op2.x) * (op1.x - op2.x) + (op1.y - op2.y) * (op1.y - op2.y));
			float leng2 = Mathf.Sqrt((np1.x - np2.x) * (np1.x - np2.x) + (np1.y - np2.y) * (np1.y - np2.y));
			if (leng1 < leng2)
			{
				//放大手势
				return true;
			}
			else
			{
				//缩小手势
				return false;
			}
		}

		/// <summary>
		/// Rebuilds the whole maze for a cube of the given size, where each face is a grid of
		/// width-2 by width-2 cells; with width 8, faces are 6 by 6. The steps run in a fixed
		/// order: reset, clear, destroy old geometry, walls, random start and finish faces, edge
		/// cubes, then the per-face loop. The loop order matters, because faces 2 to 5 read exit
		/// lists that earlier faces fill. Callers read playerStartPos and playerFinishPos after it
		/// returns.
		/// </summary>
		public void RefreshRubikMaze(int width){
			// Resetting the rotation first means the faces are placed, and the start and finish
			// offsets added, while the cube is unrotated.
			transform.localRotation = Quaternion.identity;
			// These lists must be emptied because CreatOutsideCube and the exit draws below only
			// append to them. Otherwise old Transforms and indices would mix with the new ones,
			// and list positions would no longer match cells.
			listOutsideCube_UpLeft.Clear();
			listOutsideCube_UpRight.Clear();
			listOutsideCube_UpForward.Clear();
			listOutsideCube_UpBack.Clear();

			listOutsideCube_DownLeft.Clear();
			listOutsideCube_DownRight.Clear();
			listOutsideCube_DownForward.Clear();
			listOutsideCube_DownBack.Clear();

			listOutsideCube_LeftForward.Clear();
			listOutsideCube_LeftBack.Clear();
			listOutsideCube_RightForward.Clear();
			listOutsideCube_RightBack.Clear();


			listExitIndex_UpLeft.Clear();
			listExitIndex_UpRight.Clear();
			listExitIndex_UpForward.Clear();
			listExitIndex_UpBack.Clear();

			listExitIndex_DownLeft.Clear();
			listExitIndex_DownRight.Clear();
			listExitIndex_DownForward.Clear();
			listExitIndex_DownBack.Clear();

			listExitIndex_LeftForward.Clear();
			listExitIndex_LeftBack.Clear();
			listExitIndex_RightForward.Clear();
			listExitIndex_RightBack.Clear();


			foreach(QMazeEngine engine in listQMazeEngine){
				engine.destroyImmediateMazeGeometry ();
			}
			RefreshWall(width);

			// Removing the start face before the second draw guarantees that start and finish land
			// on different faces. Both draws pass 0 and Count-1, the first and last valid
			// positions in the list.
			List<int> listRandom = new List<int>(new int[]{0,1,2,3,4,5});
			startMazeIndex = listRandom[CommonDefine.RandomInt(0,listRandom.Count-1)];
			listRandom.Remove(startMazeIndex);

			finishiMazeIndex = listRandom[CommonDefine.RandomInt(0,listRandom.Count-1)];


			// Edge cubes must exist before the loop, because the loop hides some of them by index.
			CreatOutsideCube (width);

			for(int index = 0;index<listQMazeEngine.Count;index++){


				float posx = 0;
				float posy = 0;
				float posz = 0;

				float rotatex = 0;
				float rotatey = 0;
				float rotatez = 0;

				int mazeWidth = 0;
				int mazeHeight = 0;



				List<QVector2IntDir> listExit = new List<QVector2IntDir> ();


				int addCubeCount;

				// These are the bounds for how many of the width-2 edge indices to remove; the
				// rest become openings. With width 8 the bounds are 3 and 5 out of 6 indices. The
				// upper bound is one less than the index count, so at least one opening survives
				// as long as the draw stays within its bounds.
				int  randomDown = (width-2)/2;
				int  randomUp = width-3;

				switch(index){
				case 0:                                                            
					// (width-2)/2 is integer division, so for odd widths the half size is
					// truncated. With width 8 this face sits at (-2.5, 3, 2.5) in the cube's
					// space, and its forward row of edge cubes at local x 0 to 5 spans -2.5 to
					// 2.5.
					posx = -(width-2)/2+0.5f;
					posy = (width-2)/2;
					posz = (width-2)/2-0.5f;
					rotatex = 0;
					rotatey = 0;
					rotatez = 0;

					mazeWidth = (width-2);
					mazeHeight = (width-2);
					// Only faces 0 and 1 get corner cubes, four each.
					CreatBianJiaoCube(width,index);
					for(int i = 0;i<4;i++){
						switch(i){
						case 0:
							for(int j = 0;j<(width-2);j++){
								listExitIndex_UpLeft.Add (j);
							}
							// Removal draws without replacement: each pass deletes one random
							// remaining entry, so the survivors stay distinct and sorted.
							addCubeCount = CommonDefine.RandomInt(randomDown,randomUp);

							for (int j = 0; j < addCubeCount; j++) {
								int random = CommonDefine.RandomInt (0, listExitIndex_UpLeft.Count - 1);
								listExitIndex_UpLeft.RemoveAt (random);
							}

							// Each surviving index j becomes an exit on the west side at column 0,
							// row j. The edge cube with the same index is hidden, which opens a
							// gap in the row of cubes beside that cell.
							for(int j = 0;j<listExitIndex_UpLeft.Count;j++){
								listExit.Add (new QVector2IntDir (0, listExitIndex_UpLeft [j], QMazeOutputDirection.W));
								listOutsideCube_UpLeft [listExitIndex_UpLeft [j]].gameObject.SetActive (false);
							}
							break;
						case 1:
							for(int j = 0;j<(width-2);j++){
								listExitIndex_UpRight.Add (j);
							}
							addCubeCount = CommonDefine.RandomInt(randomDown,randomUp);

							for (int j = 0; j < addCubeCount; j++) {
								int random = CommonDefine.RandomInt (0, listExitIndex_UpRight.Count - 1);
								listExitIndex_UpRight.RemoveAt (random);
							}

							for(int j = 0;j<listExitIndex_UpRight.Count;j++){
								listExit.Add (new QVector2IntDir (width-3, listExitIndex_UpRight [j], QMazeOutputDirection.E));
								listOutsideCube_UpRight [listExitIndex_UpRight [j]].gameObject.SetActive (false);
							}
							break;
						// The forward and back sides use the index as the column instead, opening
						// north from row 0 or south from row width-3.
						case 2:
							for(int j = 0;j<(width-2);j++){
								listExitIndex_UpForward.Add (j);
							}
							addCubeCount = CommonDefine.RandomInt(randomDown,randomUp);
							for (int j = 0; j < addCubeCount; j++) {
								
								int random = CommonDefine.RandomInt (0, listExitIndex_UpForward.Count - 1);

								listExitIndex_UpForward.RemoveAt (random);
							}
							for(int j = 0;j<listExitIndex_UpForward.Count;j++){
								listExit.Add (new QVector2IntDir (listExitIndex_UpForward [j], 0, QMazeOutputDirection.N));
								listOutsideCube_UpForward [listExitIndex_UpForward [j]].gameObject.SetActive (false);
							}
							break;
						case 3:
							for(int j = 0;j<(width-2);j++){
								listExitIndex_UpBack.Add (j);
							}
							addCubeCount = CommonDefine.RandomInt(randomDown,randomUp);
							for (int j = 0; j < addCubeCount; j++) {
								int random = CommonDefine.RandomInt (0, listExitIndex_UpBack.Count - 1);
								listExitIndex_UpBack.RemoveAt (random);
							}
							for(int j = 0;j<listExitIndex_UpBack.Count;j++){
								listExit.Add (new QVector2IntDir (listExitIndex_UpBack [j], width-3, QMazeOutputDirection.S));
								listOutsideCube_UpBack [listExitIndex_UpBack [j]].gameObject.SetActive (false);
							}
							break;
						}
					}
					break;
				// Face 1 sits opposite face 0, turned 180 degrees about z. It owns the four Down
				// edges and applies the same per-side rules.
				case 1:
					posx = (width-2)/2-0.5f;
					posy = -(width-2)/2;
					posz = (width-2)/2-0.5f;
					rotatex = 0;
					rotatey = 0;
					rotatez = 180;

					mazeWidth = (width-2);
					mazeHeight = (width-2);
					CreatBianJiaoCube(width,index);
					for(int i = 0;i<4;i++){
						switch(i){
						case 0:
							for(int j = 0;j<(width-2);j++){
								listExitIndex_DownLeft.Add (j);
							}
							addCubeCount = CommonDefine.RandomInt(randomDown,randomUp);
							for (int j = 0; j < addCubeCount; j++) {
								int random = CommonDefine.RandomInt (0, listExitIndex_DownLeft.Count - 1);
								listExitIndex_DownLeft.RemoveAt (random);
							}
							for(int j = 0;j<listExitIndex_DownLeft.Count;j++){
								listExit.Add (new QVector2IntDir (0, listExitIndex_DownLeft [j], QMazeOutputDirection.W));
								listOutsideCube_DownLeft [listExitIndex_DownLeft [j]].gameObject.SetActive (false);
							}
							break;
						case 1:
							for(int j = 0;j<(width-2);j++){
								listExitIndex_DownRight.Add (j);
							}
							addCubeCount = CommonDefine.RandomInt(randomDown,randomUp);
							for (int j = 0; j < addCubeCount; j++) {
								int random = CommonDefine.RandomInt (0, listExitIndex_DownRight.Count - 1);
								listExitIndex_DownRight.RemoveAt (random);
							}
							for(int j = 0;j<listExitIndex_DownRight.Count;j++){
								listExit.Add (new QVector2IntDir (width-3, listExitIndex_DownRight [j], QMazeOutputDirection.E));
								listOutsideCube_DownRight [listExitIndex_DownRight [j]].gameObject.SetActive (false);
							}
							break;
						case 2:
							for(int j = 0;j<(width-2);j++){
								listExitIndex_DownForward.Add (j);
							}
							addCubeCount = CommonDefine.RandomInt(randomDown,randomUp);
							for (int j = 0; j < addCubeCount; j++) {
								int random = CommonDefine.RandomInt (0, listExitIndex_DownForward.Count - 1);
								listExitIndex_DownForward.RemoveAt (random);
							}
							for(int j = 0;j<listExitIndex_DownForward.Count;j++){
								listExit.Add (new QVector2IntDir (listExitIndex_DownForward [j], 0, QMazeOutputDirection.N));
								listOutsideCube_DownForward [listExitIndex_DownForward [j]].gameObject.SetActive (false);
							}
							break;
						case 3:
							for(int j = 0;j<(width-2);j++){
								listExitIndex_DownBack.Add (j);
							}
							addCubeCount = CommonDefine.RandomInt(randomDown,randomUp);
							for (int j = 0; j < addCubeCount; j++) {
								int random = CommonDefine.RandomInt (0, listExitIndex_DownBack.Count - 1);
								listExitIndex_DownBack.RemoveAt (random);
							}
							for(int j = 0;j<listExitIndex_DownBack.Count;j++){
								listExit.Add (new QVector2IntDir (listExitIndex_DownBack [j], width-3, QMazeOutputDirection.S));
								listOutsideCube_DownBack [listExitIndex_DownBack [j]].gameObject.SetActive (false);
							}
							break;
						}
					}
					break;
				// Face 2 draws new openings only for its Forward and Back edges, and gets no
				// corner cubes.
				case 2:
					posx = -(width-2)/2;
					posy = -(width-2)/2+0.5f;
					posz = (width-2)/2-0.5f;

					rotatex = 0;
					rotatey = 0;
					rotatez = 90;

					mazeWidth = (width-2);
					mazeHeight = (width-2);

					for(int i = 0;i<4;i++){
						switch(i){
						case 0:
							for(int j = 0;j<(width-2);j++){
								listExitIndex_LeftForward.Add (j);
							}
							addCubeCount = CommonDefine.RandomInt(randomDown,randomUp);
							for (int j = 0; j < addCubeCount; j++) {
								int random = CommonDefine.RandomInt (0, listExitIndex_LeftForward.Count - 1);
								listExitIndex_LeftForward.RemoveAt (random);
							}
							for(int j = 0;j<listExitIndex_LeftForward.Count;j++){
								listExit.Add (new QVector2IntDir (listExitIndex_LeftForward [j], 0, QMazeOutputDirection.N));
								listOutsideCube_LeftForward [listExitIndex_LeftForward [j]].gameObject.SetActive (false);
							}
							break;
						case 1:
							for(int j = 0;j<(width-2);j++){
								listExitIndex_LeftBack.Add (j);
							}
							addCubeCount = CommonDefine.RandomInt(randomDown,randomUp);
							for (int j = 0; j < addCubeCount; j++) {
								int random = CommonDefine.RandomInt (0, listExitIndex_LeftBack.Count - 1);
								listExitIndex_LeftBack.RemoveAt (random);
							}
							for(int j = 0;j<listExitIndex_LeftBack.Count;j++){
								listExit.Add (new QVector2IntDir (listExitIndex_LeftBack [j], width-3, QMazeOutputDirection.S));
								listOutsideCube_LeftBack [listExitIndex_LeftBack [j]].gameObject.SetActive (false);
							}
							break;
						case 2:
							// Its west and east sides take the DownRight and UpLeft indices, which
							// faces 1 and 0 filled earlier in this loop. The matching cells on
							// both faces become exits, and no cube is hidden here because the
							// owning face already hid it.
							for(int j = 0;j<listExitIndex_DownRight.Count;j++){
								listExit.Add (new QVector2IntDir (0, listExitIndex_DownRight [j], QMazeOutputDirection.W));
							}
							break;
						case 3:
							for(int j = 0;j<listExitIndex_UpLeft.Count;j++){
								listExit.Add (new QVector2IntDir (width-3, listExitIndex_UpLeft [j], QMazeOutputDirection.E));
							}
							break;
						}
					}
					break;
				// Face 3 follows the same pattern on the opposite side. It owns the RightForward
				// and RightBack edges and takes its west and east exits from UpRight and DownLeft.
				case 3:
					posx = (width-2)/2;
					posy = (width-2)/2-0.5f;
					posz = (width-2)/2-0.5f;
					rotatex = 0;
					rotatey = 0;
					rotatez = -90;

					mazeWidth = (width-2);
					mazeHeight = (width-2);
					for(int i = 0;i<4;i++){
						switch(i){
						case 0:
							for(int j = 0;j<(width-2);j++){
								listExitIndex_RightForward.Add (j);
							}
							addCubeCount = CommonDefine.RandomInt(randomDown,randomUp);
							for (int j = 0; j < addCubeCount; j++) {
								int random = CommonDefine.RandomInt (0, listExitIndex_RightForward.Count - 1);
								listExitIndex_RightForward.RemoveAt (random);
							}
							for(int j = 0;j<listExitIndex_RightForward.Count;j++){
								listExit.Add (new QVector2IntDir (listExitIndex_RightForward [j], 0, QMazeOutputDirection.N));
								listOutsideCube_RightForward [listExitIndex_RightForward [j]].gameObject.SetActive (false);
							}
							break;
						case 1:
							for(int j = 0;j<(width-2);j++){
								listExitIndex_RightBack.Add (j);
							}
							addCubeCount = CommonDefine.RandomInt(randomDown,randomUp);
							for (int j = 0; j < addCubeCount; j++) {
								int random = CommonDefine.RandomInt (0, listExitIndex_RightBack.Count - 1);
								listExitIndex_RightBack.RemoveAt (random);
							}
							for(int j = 0;j<listExitIndex_RightBack.Count;j++){
								listExit.Add (new QVector2IntDir (listExitIndex_RightBack [j], width-3, QMazeOutputDirection.S));
								listOutsideCube_RightBack [listExitIndex_RightBack [j]].gameObject.SetActive (false);
							}
							break;
						case 2:
							for(int j = 0;j<listExitIndex_UpRight.Count;j++){
								listExit.Add (new QVector2IntDir (0, listExitIndex_UpRight [j], QMazeOutputDirection.W));
							}
							break;
						case 3:
							for(int j = 0;j<listExitIndex_DownLeft.Count;j++){
								listExit.Add (new QVector2IntDir (width-3, listExitIndex_DownLeft [j], QMazeOutputDirection.E));
							}
							break;
						}
					}
					break;
				// Face 4 owns no edge and hides no cubes; all four sides copy indices that faces 0
				// to 3 filled. Where a shared edge runs the other way, the index is reversed as
				// width-3 minus j, so with width 8 an opening at index 1 lands at cell 4.
				case 4:
					posx = -(width-2)/2+0.5f;
					posy = (width-2)/2-0.5f;
					posz = -(width-2)/2;
					rotatex = -90;
					rotatey = 0;
					rotatez = 0;

					mazeWidth = (width-2);
					mazeHeight = (width-2);
					for(int i = 0;i<4;i++){
						switch(i){
						case 0:
							for(int j = 0;j<listExitIndex_LeftBack.Count;j++){
								listExit.Add (new QVector2IntDir (0, width-3 - listExitIndex_LeftBack [j], QMazeOutputDirection.W));
							}
							break;
						case 1:
							for(int j = 0;j<listExitIndex_RightBack.Count;j++){
								listExit.Add (new QVector2IntDir (width-3, listExitIndex_RightBack [j], QMazeOutputDirection.E));
							}
							break;
						case 2:
							for(int j = 0;j<listExitIndex_UpBack.Count;j++){
								listExit.Add (new QVector2IntDir (listExitIndex_UpBack [j], 0, QMazeOutputDirection.N));
							}
							break;
						case 3:
							for(int j = 0;j<listExitIndex_DownBack.Count;j++){
								listExit.Add (new QVector2IntDir (width-3- listExitIndex_DownBack [j], width-3, QMazeOutputDirection.S));
							}
							break;
						}
					}

					break;
				// The default branch serves index 5, the +z face, which again copies all four
				// sides; here the east and north sides use the reversed index.
				default:
					posx = -(width-2)/2+0.5f;
					posy = -(width-2)/2+0.5f;
					posz = (width-2)/2;
					rotatex = 90;
					rotatey = 0;
					rotatez = 0;

					mazeWidth = (width-2);
					mazeHeight = (width-2);
					for(int i = 0;i<4;i++){
						switch(i){
						case 0:
							for(int j = 0;j<listExitIndex_LeftForward.Count;j++){
								listExit.Add (new QVector2IntDir (0, listExitIndex_LeftForward [j], QMazeOutputDirection.W));
							}
							break;
						case 1:
							for(int j = 0;j<listExitIndex_RightForward.Count;j++){
								listExit.Add (new QVector2IntDir (width-3, width-3 - listExitIndex_RightForward [j], QMazeOutputDirection.E));
							}
							break;
						case 2:
							for(int j = 0;j<listExitIndex_DownForward.Count;j++){
								listExit.Add (new QVector2IntDir (width-3 - listExitIndex_DownForward [j],0, QMazeOutputDirection.N));
							}
							break;
						case 3:
							for(int j = 0;j<listExitIndex_UpForward.Count;j++){
								listExit.Add (new QVector2IntDir (listExitIndex_UpForward [j],width-3, QMazeOutputDirection.S));
							}
							break;
						}
					}
					break;
				}

				// The exit list is handed over before generateMaze is called for this face.
				listQMazeEngine[index].setExitPositionList(listExit);

				// These stay null except on the chosen start or finish face, so each position
				// block below runs for one face per refresh.
				QMazeEngine startEngine = null;
				QMazeEngine finishEngine =null;

				// With else-if, a face gets either a start or a finish setup, never both. Only the
				// chosen faces get one random point each; the others drop the setup a previous
				// level gave them.
				listQMazeEngine[index].setStartRandomPosition (false);
				listQMazeEngine[index].setFinishRandomPosition (false);
				if(index == startMazeIndex){
					startEngine = listQMazeEngine [index];

					listQMazeEngine[index].setStartRandomPosition (true);
					listQMazeEngine[index].setStartRandomPositionCount (1);
					startMazeIndex = index;
				}
				else if(index == finishiMazeIndex){
					finishEngine = listQMazeEngine [index];
					listQMazeEngine[index].setFinishRandomPosition ( true);
					listQMazeEngine[index].setFinishRandomPositionCount ( 1);
					finishiMazeIndex = index;
				}

				listQMazeEngine[index].transform.localPosition = new Vector3(posx, posy, posz);
				listQMazeEngine[index].transform.localRotation = Quaternion.Euler(rotatex, rotatey, rotatez);
				listQMazeEngine[index].setMazeWidth(mazeWidth);
				listQMazeEngine[index].setMazeHeight(mazeHeight);

				listQMazeEngine[index].generateMaze(true);

				if (startEngine != null) {
					// The first generated start point is mapped from the face's local space to
					// world space. It is then pushed half a unit outward along an axis chosen by
					// face: +y for face 0, -y for 1, -x for 2, +x for 3, -z for 4 and +z for 5.
					// The offset is added on world axes while the cube's rotation is still the
					// identity set at the top of this method.
					Vector3 tempPos = startEngine.transform.TransformPoint (startEngine.getStartPositionList () [0].toVector3 ());
					switch (startMazeIndex) {
					case 0:
						playerStartPos = new Vector3 (tempPos.x, tempPos.y+0.5f, tempPos.z);
						break;
					case 1:
						playerStartPos = new Vector3 (tempPos.x, tempPos.y-0.5f, tempPos.z);
						break;
					case 2:
						playerStartPos = new Vector3 (tempPos.x-0.5f, tempPos.y, tempPos.z);
						break;
					case 3:
						playerStartPos = new Vector3 (tempPos.x+0.5f, tempPos.y, tempPos.z );
						break;
					case 4:
						playerStartPos = new Vector3 (tempPos.x, tempPos.y, tempPos.z-0.5f );
						break;
					case 5:
						playerStartPos = new Vector3 (tempPos.x, tempPos.y, tempPos.z+0.5f );
						break;
					}
				}
				if (finishEngine != null) {
					// The finish point gets the same mapping and the same outward half-unit offset
					// for its face.
					Vector3 tempPos = finishEngine.transform.TransformPoint (finishEngine.getFinishPositionList () [0].toVector3 ());
					switch (finishiMazeIndex) {
					case 0:
						playerFinishPos = new Vector3 (tempPos.x, tempPos.y+0.5f , tempPos.z );
						break;
					case 1:
						playerFinishPos = new Vector3 (tempPos.x, tempPos.y-0.5f , tempPos.z );
						break;
					case 2:
						playerFinishPos = new Vector3 (tempPos.x-0.5f, tempPos.y, tempPos.z);
						break;
					case 3:
						playerFinishPos = new Vector3 (tempPos.x+0.5f, tempPos.y, tempPos.z );
						break;
					case 4:
						playerFinishPos = new Vector3 (tempPos.x, tempPos.y, tempPos.z-0.5f );
						break;
					case 5:
						playerFinishPos = new Vector3 (tempPos.x, tempPos.y, tempPos.z+0.5f );
						break;
					}
				}

			}

		}



		/// <summary>
		/// Adds four corner cubes to the given face, each one step outside a corner of its cell
		/// grid, diagonal to the ends of the edge rows. With width 8 they land at local x -1 or 6
		/// and z 1 or -6. The copies are not stored in any list, so nothing else in this class
		/// tracks them.
		/// </summary>
		public void CreatBianJiaoCube(int width,int mazeCount){
			List<Vector3> listOffset = new List<Vector3> ();
			listOffset.Add (new Vector3 (-1, 0, 1));
			listOffset.Add (new Vector3 (-1, 0, -(width-2)));
			listOffset.Add (new Vector3 (width-2, 0, 1));
			listOffset.Add (new Vector3 (width-2, 0, -(width-2)));



			for(int i = 0;i<4;i++){
				Transform temp = GameObject.Instantiate (outsideCubePrefab,listQMazeEngine [mazeCount].transform);
				temp.localPosition = listOffset [i];
				temp.localRotation = Quaternion.identity;

			}

		}



		/// <summary>
		/// Lays the twelve edge rows, width-2 cubes each, as children of faces 0 to 3. Side rows
		/// start at z 0 and step by -1 along z, at x -1 on the left or x width-2 on the right.
		/// Forward and back rows start at x 0 and step by +1 along x, at z 1 or z -(width-2).
		/// Because cube j in each list sits beside cell j of that side, RefreshRubikMaze can hide a
		/// cube by the exit index alone. With width 8 a left row runs from (-1, 0, 0) to (-1, 0,
		/// -5).
		/// </summary>
		public void CreatOutsideCube(int width){


			float x = 0;
			float y= 0;
			float z = 0;
			// x, y and z are reset at the top of every case, so the running offset never carries
			// from one row to the next.
			for(int i =0;i<12;i++){

				switch(i){
				case 0:
					x = -1;
					y = 0;
					z = 0;
					for(int j = 0;j<width-2;j++){
						Transform temp = GameObject.Instantiate (outsideCubePrefab,listQMazeEngine [0].transform);
						temp.localPosition = new Vector3 (x, y, z);
						temp.localRotation = Quaternion.identity;
						z += -1;
						listOutsideCube_UpLeft.Add (temp);
					}

					break;
				case 1:
					x = width-2;
					y = 0;
					z = 0;
					for(int j = 0;j<width-2;j++){
						Transform temp = GameObject.Instantiate (outsideCubePrefab,listQMazeEngine [0].transform);
						temp.localPosition = new Vector3 (x, y, z);
						temp.localRotation = Quaternion.identity;
						z += -1;
						listOutsideCube_UpRight.Add (temp);
					}
					break;
				case 2:
					x = 0;
					y = 0;
					z = 1;
					for(int j = 0;j<width-2;j++){
						Transform temp = GameObject.Instantiate (outsideCubePrefab,listQMazeEngine [0].transform);
						temp.localPosition = new Vector3 (x, y, z);
						temp.localRotation = Quaternion.identity;
						x += 1;
						listOutsideCube_UpForward.Add (temp);
					}
					break;
				case 3:
					x = 0;
					y = 0;
					z = -(width - 2);
					for(int j = 0;j<width-2;j++){
						Transform temp = GameObject.Instantiate (outsideCubePrefab,listQMazeEngine [0].transform);
						temp.localPosition = new Vector3 (x, y, z);
						temp.localRotation = Quaternion.identity;
						x += 1;
						listOutsideCube_UpBack.Add (temp);
					}
					break;
				case 4:
					x = -1;
					y = 0;
					z = 0;
					for(int j = 0;j<width-2;j++){
						Transform temp = GameObject.Instantiate (outsideCubePrefab,listQMazeEngine [1].transform);
						temp.localPosition = new Vector3 (x, y, z);
						temp.localRotation = Quaternion.identity;
						z += -1;
						listOutsideCube_DownLeft.Add (temp);
					}
					break;
				case 5:
					x = width-2;
					y = 0;
					z = 0;
					for(int j = 0;j<width-2;j++){
						Transform temp = GameObject.Instantiate (outsideCubePrefab,listQMazeEngine [1].transform);
						temp.localPosition = new Vector3 (x, y, z);
						temp.localRotation = Quaternion.identity;
						z += -1;
						listOutsideCube_DownRight.Add (temp);
					}
					break;
				case 6:
					x = 0;
					y = 0;
					z = 1;
					for(int j = 0;j<width-2;j++){
						Transform temp = GameObject.Instantiate (outsideCubePrefab,listQMazeEngine [1].transform);
						temp.localPosition = new Vector3 (x, y, z);
						temp.localRotation = Quaternion.identity;
						x += 1;
						listOutsideCube_DownForward.Add (temp);
					}
					break;
				case 7:
					x = 0;
					y = 0;
					z = -(width - 2);
					for(int j = 0;j<width-2;j++){
						Transform temp = GameObject.Instantiate (outsideCubePrefab,listQMazeEngine [1].transform);
						temp.localPosition = new Vector3 (x, y, z);
						temp.localRotation = Quaternion.identity;
						x += 1;
						listOutsideCube_DownBack.Add (temp);
					}
					break;
				// Faces 2 and 3 get only forward and back rows; their other two sides lie along
				// rows that already belong to faces 0 and 1.
				case 8:
					x = 0;
					y = 0;
					z = 1;
					for(int j = 0;j<width-2;j++){
						Transform temp = GameObject.Instantiate (outsideCubePrefab,listQMazeEngine [2].transform);
						temp.localPosition = new Vector3 (x, y, z);
						temp.localRotation = Quaternion.identity;
						x += 1;
						listOutsideCube_LeftForward.Add (temp);
					}
					break;
				case 9:
					x = 0;
					y = 0;
					z = -(width - 2);
					for(int j = 0;j<width-2;j++){
						Transform temp = GameObject.Instantiate (outsideCubePrefab,listQMazeEngine [2].transform);
						temp.localPosition = new Vector3 (x, y, z);
						temp.localRotation = Quaternion.identity;
						x += 1;
						listOutsideCube_LeftBack.Add (temp);
					}
					break;
				case 10:
					x = 0;
					y = 0;
					z = 1;
					for(int j = 0;j<width-2;j++){
						Transform temp = GameObject.Instantiate (outsideCubePrefab,listQMazeEngine [3].transform);
						temp.localPosition = new Vector3 (x, y, z);
						temp.localRotation = Quaternion.identity;
						x += 1;
						listOutsideCube_RightForward.Add (temp);
					}
					break;
				case 11:
					x = 0;
					y = 0;
					z = -(width - 2);
					for(int j = 0;j<width-2;j++){
						Transform temp = GameObject.Instantiate (outsideCubePrefab,listQMazeEngine [3].transform);
						temp.localPosition = new Vector3 (x, y, z);
						temp.localRotation = Quaternion.identity;
						x += 1;
						listOutsideCube_RightBack.Add (temp);
					}
					break;
				}
			}
		}


		/// <summary>
		/// Sizes the centre cube and the six walls from width. With width 8 the centre cube is 5.9
		/// per side, and the top and bottom walls are 10 by 1 by 10 at y 4.5 and -4.5. The side
		/// walls are one unit thick at 4.5 and -4.5 on z and x, so every wall's inner face is 4
		/// units from the centre. width/2 is integer division, so width 9 gives the same 4.5
		/// offset.
		/// </summary>
		public void RefreshWall(int width){
			float scaleX = width - 2.1f;
			centerCubeTra.localScale = new Vector3 (scaleX, scaleX, scaleX);
			centerCubeTra.localPosition = Vector3.zero;

			listWallTra [0].localScale = new Vector3 (width+2, 1, width+2);
			listWallTra [0].localPosition = new Vector3 (0, width/2+0.5f, 0);
			listWallTra [1].localScale = new Vector3 (width+2, 1, width+2);
			listWallTra [1].localPosition = new Vector3 (0, -width/2-0.5f, 0);

			listWallTra [2].localScale = new Vector3 (width+2, width, 1);
			listWallTra [2].localPosition = new Vector3 (0, 0,width/2+0.5f);
			listWallTra [3].localScale = new Vector3 (width+2, width, 1);
			listWallTra [3].localPosition = new Vector3 (0, 0,-width/2-0.5f);

			listWallTra [4].localScale = new Vector3 (1, width, width);
			listWallTra [4].localPosition = new Vector3 (-width/2-0.5f, 0,0);
			listWallTra [5].localScale = new Vector3 (1, width, width);
			listWallTra [5].localPosition = new Vector3 (width/2+0.5f, 0,0);

		}


	}

}
