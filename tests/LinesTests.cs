/*
 * xUnit tests that fix the rules of the Lines board. Add puts each id at its point's row and
 * column. Five or more equal ids in a row, column or either diagonal vanish and are reported
 * through OnRemove. Activate selects only occupied cells, and MoveTo walks the shortest path
 * around pieces. Each test builds its own board, so no state is shared between tests.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Lines_Palm;
using Xunit;

public class LinesTests
{
    // Points from (row, column) pairs.
    static Point[] At(params int[] rowColumn)
    {
        // Each pair makes one point, and integer division drops an odd trailing value; At(2, 4, 0,
        // 1) gives Point(4, 2) and Point(1, 0).
        Point[] ptos = new Point[rowColumn.Length / 2];
        for (int i = 0; i < ptos.Length; i++)
            ptos[i] = new Point(rowColumn[2 * i + 1], rowColumn[2 * i]);
        return ptos;
    }

    static int[] Same(int id, int count)
    {
        return Enumerable.Repeat(id, count).ToArray();
    }

    [Fact]
    public void AddPlacesEachIdAtItsRowAndColumn()
    {
        Lines game = new Lines(3, 5);
        game.Add(At(2, 4, 0, 1), new int[] { 7, 8 });
        Assert.Equal(7, game[2, 4]);
        Assert.Equal(8, game[0, 1]);
        Assert.Equal(0, game[1, 2]);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 0)]
    [InlineData(1, 1)]
    [InlineData(1, -1)]
    public void FiveInALineVanishAfterAddInEachOrientation(int dRow, int dColumn)
    {
        Lines game = new Lines(9, 9);
        Point[] line = new Point[5];
        for (int i = 0; i < 5; i++)
            line[i] = new Point(4 + dColumn * i, 2 + dRow * i);
        Point[] removed = null;
        int[] ids = null;
        bool held = true;
        // held stays true only if every reported cell still holds 3 while the callback runs, which
        // shows the cells are reported before they are cleared.
        game.OnRemove = (ptos, i) => { removed = ptos; ids = i; foreach (Point p in ptos) held &= game[p.Y, p.X] == 3; };
        game.Add(line, Same(3, 5));
        Assert.Equal(line, removed);
        Assert.Equal(Same(3, 5), ids);
        Assert.True(held);
        foreach (Point p in line)
            Assert.Equal(0, game[p.Y, p.X]);
    }

    [Fact]
    public void FourInALineOrFiveWithOneDifferentStay()
    {
        Lines game = new Lines(9, 9);
        bool removed = false;
        game.OnRemove = (ptos, ids) => removed = true;
        // Row 0 has just four 1s, and row 2 has a 2 at column 2 that splits its five cells, so no
        // run reaches five.
        game.Add(At(0, 0, 0, 1, 0, 2, 0, 3, 2, 0, 2, 1, 2, 2, 2, 3, 2, 4), new int[] { 1, 1, 1, 1, 1, 1, 2, 1, 1 });
        Assert.False(removed);
        Assert.Equal(1, game[0, 3]);
        Assert.Equal(2, game[2, 2]);
    }

    [Fact]
    public void ARunOfSixVanishesWhole()
    {
        Lines game = new Lines(9, 9);
        game.Add(At(0, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5), Same(1, 6));
        for (int c = 0; c < 6; c++)
            Assert.Equal(0, game[0, c]);
    }

    [Fact]
    public void CrossingLinesReportTheirSharedCellOnceInOneCall()
    {
        Lines game = new Lines(9, 9);
        List<Point[]> calls = new List<Point[]>();
        game.OnRemove = (ptos, ids) => calls.Add(ptos);
        // A row and a column of five cross at row 2, column 2, giving nine distinct cells, which
        // must arrive in a single call of nine points.
        game.Add(At(2, 0, 2, 1, 2, 2, 2, 3, 2, 4, 0, 2, 1, 2, 3, 2, 4, 2), Same(1, 9));
        Assert.Single(calls);
        Assert.Equal(9, calls[0].Length);
    }

    [Fact]
    public void ActivateSelectsOnlyAPiece()
    {
        Lines game = new Lines(4, 6);
        game.Add(At(1, 5), new int[] { 4 });
        game.Activate(1, 5);
        Assert.True(game.OneActive);
        Assert.Equal(new Point(5, 1), game.Actived);
        game.Activate(2, 3);
        Assert.False(game.OneActive);
    }

    [Fact]
    public void MoveToGoesAlongTheShortestPathAroundPieces()
    {
        Lines game = new Lines(3, 4);
        Point[] path = null;
        int[] moved = null;
        game.OnMove = (ptos, ids) => { path = ptos; moved = ids; };
        // On this 3 by 4 board the 2s at (0,1) and (1,1) block the direct route to the right.
        game.Add(At(0, 0, 0, 1, 1, 1), new int[] { 1, 2, 2 });
        game.Activate(0, 0);
        game.MoveTo(0, 2);
        // The route goes down column 0, across row 2 and up column 2: seven cells including start
        // and end.
        Assert.Equal(At(0, 0, 1, 0, 2, 0, 2, 1, 2, 2, 1, 2, 0, 2), path);
        Assert.Equal(new int[] { 1 }, moved);
        Assert.Equal(1, game[0, 2]);
        Assert.Equal(0, game[0, 0]);
        Assert.False(game.OneActive);
    }

    [Fact]
    public void MoveThatCompletesALineClearsIt()
    {
        Lines game = new Lines(9, 9);
        game.Add(At(4, 0, 4, 1, 4, 2, 4, 3, 8, 8), Same(1, 5));
        game.Activate(8, 8);
        game.MoveTo(4, 4);
        for (int c = 0; c < 5; c++)
            Assert.Equal(0, game[4, c]);
    }

    [Fact]
    public void MoveToAWalledCellOrOntoAPieceMovesNothing()
    {
        Lines game = new Lines(3, 3);
        bool moved = false;
        game.OnMove = (ptos, ids) => moved = true;
        game.Add(At(0, 0, 1, 2, 2, 1), new int[] { 1, 2, 2 });
        // Row 2, column 2 is walled in by the 2s at (1,2) and (2,1), and (1,2) is itself occupied;
        // the piece is reselected each time because a failed move clears the selection.
        foreach (Point target in At(2, 2, 1, 2))
        {
            game.Activate(0, 0);
            game.MoveTo(target.Y, target.X);
            Assert.False(game.OneActive);
        }
        Assert.False(moved);
        Assert.Equal(1, game[0, 0]);
        Assert.Equal(2, game[1, 2]);
        Assert.Equal(0, game[2, 2]);
    }

    [Fact]
    public void FullOnlyWhenNoCellIsEmpty()
    {
        Lines game = new Lines(2, 3);
        // Five of the six cells on the 2 by 3 board are filled, and the sixth is added next.
        game.Add(At(0, 0, 0, 1, 0, 2, 1, 0, 1, 1), new int[] { 1, 2, 3, 4, 5 });
        Assert.False(game.Full());
        game.Add(At(1, 2), new int[] { 6 });
        Assert.True(game.Full());
    }
}
