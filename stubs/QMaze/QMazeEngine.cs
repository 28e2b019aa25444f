// Replacement for the QMaze asset's maze engine: carves a perfect maze (every cell reachable) of
// mazeWidth x mazeHeight cells, opens the listed exits, picks random start and finish cells and
// builds one child object per cell, with no art. Cell (x, y) sits at local (x, 0, -y); N is row
// y-1, S row y+1, W column x-1, E column x+1.
using System.Collections.Generic;
using UnityEngine;

namespace weldatix.qmaze
{
    public enum QMazeOutputDirection
    {
        None,
        N,
        S,
        E,
        W
    }

    public class QVector2Int
    {
        public int x;
        public int y;

        public QVector2Int(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector3 toVector3()
        {
            return new Vector3(x, 0, -y);
        }
    }

    public class QVector2IntDir : QVector2Int
    {
        public QMazeOutputDirection direction;

        public QVector2IntDir(int x, int y, QMazeOutputDirection direction) : base(x, y)
        {
            this.direction = direction;
        }
    }

    public class QMazeEngine : MonoBehaviour
    {
        int mazeWidth;
        int mazeHeight;
        List<QVector2IntDir> exitPositionList = new List<QVector2IntDir>();
        bool startRandomPosition;
        int startRandomPositionCount;
        bool finishRandomPosition;
        int finishRandomPositionCount;
        List<QVector2Int> startPositionList = new List<QVector2Int>();
        List<QVector2Int> finishPositionList = new List<QVector2Int>();
        List<QMazeOutputDirection>[,] mazeArray;
        readonly System.Random random = new System.Random();

        public void setMazeWidth(int width) { mazeWidth = width; }
        public void setMazeHeight(int height) { mazeHeight = height; }
        public void setExitPositionList(List<QVector2IntDir> exits) { exitPositionList = exits; }
        public List<QVector2IntDir> getExitPositionList() { return exitPositionList; }
        public void setStartRandomPosition(bool value) { startRandomPosition = value; }
        public void setStartRandomPositionCount(int count) { startRandomPositionCount = count; }
        public void setFinishRandomPosition(bool value) { finishRandomPosition = value; }
        public void setFinishRandomPositionCount(int count) { finishRandomPositionCount = count; }
        public List<QVector2Int> getStartPositionList() { return startPositionList; }
        public List<QVector2Int> getFinishPositionList() { return finishPositionList; }

        /// <summary>
        /// Carves depth first from a random cell, so all cells join one tree, then opens each exit
        /// cell towards its direction. With geometry, a child object stands at each cell.
        /// </summary>
        public void generateMaze(bool withGeometry)
        {
            mazeArray = new List<QMazeOutputDirection>[mazeWidth, mazeHeight];
            for (int x = 0; x < mazeWidth; x++)
            {
                for (int y = 0; y < mazeHeight; y++)
                {
                    mazeArray[x, y] = new List<QMazeOutputDirection>();
                }
            }
            Stack<QVector2Int> path = new Stack<QVector2Int>();
            QVector2Int first = randomCell();
            mazeArray[first.x, first.y].Add(QMazeOutputDirection.None);
            path.Push(first);
            while (path.Count > 0)
            {
                QVector2Int cell = path.Peek();
                List<QVector2IntDir> unvisited = new List<QVector2IntDir>();
                addIfUnvisited(unvisited, cell.x, cell.y - 1, QMazeOutputDirection.N);
                addIfUnvisited(unvisited, cell.x, cell.y + 1, QMazeOutputDirection.S);
                addIfUnvisited(unvisited, cell.x - 1, cell.y, QMazeOutputDirection.W);
                addIfUnvisited(unvisited, cell.x + 1, cell.y, QMazeOutputDirection.E);
                if (unvisited.Count == 0)
                {
                    path.Pop();
                    continue;
                }
                QVector2IntDir next = unvisited[random.Next(unvisited.Count)];
                mazeArray[cell.x, cell.y].Add(next.direction);
                mazeArray[next.x, next.y].Add(opposite(next.direction));
                path.Push(next);
            }
            mazeArray[first.x, first.y].Remove(QMazeOutputDirection.None);
            foreach (QVector2IntDir exit in exitPositionList)
            {
                mazeArray[exit.x, exit.y].Add(exit.direction);
            }

            startPositionList = randomCells(startRandomPosition ? startRandomPositionCount : 0);
            finishPositionList = randomCells(finishRandomPosition ? finishRandomPositionCount : 0);

            if (withGeometry)
            {
                for (int x = 0; x < mazeWidth; x++)
                {
                    for (int y = 0; y < mazeHeight; y++)
                    {
                        GameObject piece = new GameObject("Maze piece " + x + "," + y
                            + " open " + string.Join(" ", mazeArray[x, y]));
                        piece.transform.SetParent(transform);
                        piece.transform.localPosition = new QVector2Int(x, y).toVector3();
                    }
                }
            }
        }

        /// <summary>
        /// Removes everything built under the engine, so the cube's edge blocks go with the maze.
        /// </summary>
        public void destroyImmediateMazeGeometry()
        {
            while (transform.childCount > 0)
            {
                DestroyImmediate(transform.GetChild(0).gameObject);
            }
        }

        void addIfUnvisited(List<QVector2IntDir> list, int x, int y, QMazeOutputDirection direction)
        {
            if (x >= 0 && y >= 0 && x < mazeWidth && y < mazeHeight && mazeArray[x, y].Count == 0)
            {
                list.Add(new QVector2IntDir(x, y, direction));
            }
        }

        static QMazeOutputDirection opposite(QMazeOutputDirection direction)
        {
            switch (direction)
            {
                case QMazeOutputDirection.N: return QMazeOutputDirection.S;
                case QMazeOutputDirection.S: return QMazeOutputDirection.N;
                case QMazeOutputDirection.W: return QMazeOutputDirection.E;
                default: return QMazeOutputDirection.W;
            }
        }

        QVector2Int randomCell()
        {
            return new QVector2Int(random.Next(mazeWidth), random.Next(mazeHeight));
        }

        List<QVector2Int> randomCells(int count)
        {
            List<QVector2Int> cells = new List<QVector2Int>();
            while (cells.Count < count && cells.Count < mazeWidth * mazeHeight)
            {
                QVector2Int cell = randomCell();
                if (!cells.Exists(c => c.x == cell.x && c.y == cell.y))
                {
                    cells.Add(cell);
                }
            }
            return cells;
        }
    }
}
