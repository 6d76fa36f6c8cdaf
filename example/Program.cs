/*
 * Drives a Lines board from the console. It registers callbacks that print each move path and each
 * removal, places seven pieces, and prints the grid. It then selects the corner piece, moves it to
 * row 4 column 4, and prints the grid again along with whether the board is full.
 */
using System;
using System.Drawing;
using Lines_Palm;

class Program
{
    static void Main()
    {
        Lines game = new Lines(9, 9);
        // Only the first id is printed, since a move reports the single piece that travelled.
        game.OnMove = (ptos, ids) => Console.WriteLine("OnMove path " + Cells(ptos) + " id " + ids[0]);
        game.OnRemove = (ptos, ids) => Console.WriteLine("OnRemove " + Cells(ptos) + " ids " + string.Join(" ", ids));

        // Four 1s in row 4, a fifth 1 in the corner and two 2s in its way.
        game.Add(new Point[] { new Point(0, 4), new Point(1, 4), new Point(2, 4), new Point(3, 4),
                               new Point(8, 0), new Point(8, 1), new Point(7, 2) },
                 new int[] { 1, 1, 1, 1, 1, 2, 2 });
        Print(game);

        // Activate and MoveTo take the row first, so this selects the 1 placed at Point(8, 0).
        game.Activate(0, 8);
        Console.WriteLine("OneActive: " + game.OneActive);
        game.MoveTo(4, 4);
        Print(game);
        Console.WriteLine("Full: " + game.Full());
    }

    /// <summary>
    /// Points keep the column in X and the row in Y, so each is printed as (row,column).
    /// </summary>
    static string Cells(Point[] ptos)
    {
        string text = "";
        foreach (Point p in ptos)
            text += " (" + p.Y + "," + p.X + ")";
        return text.Trim();
    }

    static void Print(Lines game)
    {
        for (int r = 0; r < game.Rows; r++)
        {
            string line = "";
            for (int c = 0; c < game.Columns; c++)
                line += game[r, c] == 0 ? "." : game[r, c].ToString();
            Console.WriteLine(line);
        }
    }
}
