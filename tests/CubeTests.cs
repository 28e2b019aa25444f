/*
 * Checks the cube built for a level: that each face's hidden edge blocks lie exactly one cell
 * beyond its maze exits, and that the centre cube and the walls are scaled and placed for level
 * 1's width of 4.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using weldatix.qmaze.example;
using Xunit;

namespace weldatix.qmaze.tests
{
    public class CubeTests : SceneTest
    {
        [Fact]
        public void TheEdgeBlocksHiddenAreExactlyThoseAtTheExits()
        {
            Scene scene = Launch();
            // Level count 18 gives width 10, so the check runs on a larger maze than the launch
            // level's.
            CommonDefine.currentLevelCount = 18;
            scene.gamePanel.ShowGamePanel();
            Assert.Equal(10, scene.gamePanel.rubikMazeWidth);

            // Faces 0 and 1 own the blocks of all four edges; faces 2 and 3 only those of N and S.
            for (int face = 0; face < 4; face++)
            {
                QMazeEngine engine = scene.cube.listQMazeEngine[face];
                // An exit's cell stepped once outward, N and S along ±z, W along −x and any other
                // direction along +x, is where its edge block should stand; both lists are sorted,
                // so only their contents are compared, not their order.
                List<string> exits = engine.getExitPositionList()
                    .Where(exit => face < 2 || exit.direction == QMazeOutputDirection.N || exit.direction == QMazeOutputDirection.S)
                    .Select(exit => Cell(exit.toVector3() + Beyond(exit.direction))).OrderBy(p => p).ToList();
                List<string> hidden = Enumerable.Range(0, engine.transform.childCount).Select(engine.transform.GetChild)
                    .Where(block => block.name.StartsWith("Edge Block") && !block.gameObject.activeSelf)
                    .Select(block => Cell(block.localPosition)).OrderBy(p => p).ToList();
                Assert.NotEmpty(hidden);
                Assert.Equal(exits, hidden);
            }
        }

        static string Cell(Vector3 position)
        {
            // Rounding to whole cells keeps small float errors in the block positions from
            // breaking the string match.
            return (int)System.Math.Round(position.x) + "," + (int)System.Math.Round(position.y) + "," + (int)System.Math.Round(position.z);
        }

        static Vector3 Beyond(QMazeOutputDirection direction)
        {
            switch (direction)
            {
                case QMazeOutputDirection.N: return new Vector3(0, 0, 1);
                case QMazeOutputDirection.S: return new Vector3(0, 0, -1);
                case QMazeOutputDirection.W: return new Vector3(-1, 0, 0);
                default: return new Vector3(1, 0, 0);
            }
        }

        [Fact]
        public void TheWallsAndCentreCubeAreSizedForTheWidth()
        {
            Scene scene = Launch();
            Assert.Equal(new Vector3(1.9f, 1.9f, 1.9f), scene.cube.centerCubeTra.localScale);
            // Wall 1 sits 2.5 below the centre and wall 5 2.5 along +x; wall 3, thin along z, is 4
            // high where wall 0 spans 6 by 6.
            Assert.Equal(new Vector3(6, 1, 6), scene.cube.listWallTra[0].localScale);
            Assert.Equal(new Vector3(0, -2.5f, 0), scene.cube.listWallTra[1].localPosition);
            Assert.Equal(new Vector3(6, 4, 1), scene.cube.listWallTra[3].localScale);
            Assert.Equal(new Vector3(2.5f, 0, 0), scene.cube.listWallTra[5].localPosition);
        }
    }
}
