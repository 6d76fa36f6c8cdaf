/*
 * Models a grid board where 0 is an empty cell and any other int is a piece id, with X as column
 * and Y as row throughout. Activate selects a cell; MoveTo finds a shortest orthogonal path
 * through empty cells, moves the id, reports it through OnMove, then clears lines. Add places
 * pieces and clears lines the same way. Clearing marks runs of five or more equal ids, reports
 * them through OnRemove, then empties them.
 */
using System.Collections;
using System.Drawing;

namespace Lines_Palm
{
	public class Lines
	{
		private int[,] table;
		private Point active;
		private bool oneActive;
		/// <summary>
		/// Unit steps clockwise from up, used only by Remove.
		/// </summary>
		private Point[] dir = new Point[8]{
				new Point(0,-1),new Point(1,-1),
				new Point(1,0),new Point(1,1),
				new Point(0,1),new Point(-1,1),
				new Point(-1,0),new Point(-1,-1)
			};
        
        /// <summary>
        /// GoingTo reads only the first four of these, so paths move orthogonally.
        /// </summary>
        private Point[] direction;

        private GameAction onRemove;

        public Lines(int rows, int columns)
        {
            table = new int[rows, columns];
            // Both callbacks start as the empty NonAction, so they can be invoked before any
            // handler is assigned.
            onRemove = new GameAction(NonAction);
            onMove = new GameAction(NonAction);

            direction = new Point[8];
            direction[0] = new Point(0, -1);
            direction[1] = new Point(0, 1);
            direction[2] = new Point(-1, 0);
            direction[3] = new Point(1, 0);
            direction[4] = new Point(-1, -1);
            direction[5] = new Point(1, 1);
            direction[6] = new Point(-1, 1);
            direction[7] = new Point(1, -1);
        }
        public void NonAction(Point[] ptos, int[] ids)
        {
        }
        public GameAction OnRemove
        {
            get { return onRemove; }
            set { onRemove = value; }
        }

        private GameAction onMove;
        public GameAction OnMove
        {
            get { return onMove; }
            set { onMove = value; }
        }

        public int Rows
        {
            get
            {
                return table.GetLength(0);
            }
        }

        public int Columns
        {
            get
            {
                return table.GetLength(1);
            }
        }

		public int this[int r, int c]
		{
			get
			{
				return table[r,c];
			}
		}

        public void Activate(int row, int column)
        {
            active = new Point(column, row);
            oneActive = (this[row, column] != 0);
        }

        public Point Actived
        {
            get
            {
                return active;
            }
        }

        public bool OneActive
        {
            get
            {
                return oneActive;
            }
        }

        public void MoveTo(int row, int column)
        {
            // The selection is dropped even when no path exists.
            oneActive = false;
            Point[] ptos = GoingTo(row, column);
            if (ptos.Length == 0)
                return;
            // The board is updated before onMove and Remove runs after it, so the move handler
            // sees the piece moved but no line cleared yet.
            int id = table[row, column] = table[active.Y, active.X];
            table[active.Y, active.X] = 0;
            onMove(ptos, new int[1] { id });
            Remove();
        }

		/// <summary>
		/// ptos and ids are parallel; any id already at a point is overwritten.
		/// </summary>
		public void Add(Point[] ptos, int[] ids)
		{
			for (int i=0; i<ptos.Length; i++)
				table[ptos[i].Y, ptos[i].X] = ids[i];
			Remove();
		}

		public bool Full()
		{
			for (int r=0; r<Rows; r++)
				for (int c=0; c<Columns; c++)
					if (this[r, c] == 0)
						return false;
			return true;
		}

		private void Remove()
		{
			bool[,] pos = new bool[Rows, Columns];

			for (int d = 0; d < 8; d++)
				{
					// subTable[r,c] is the length of the equal-id run ending at (r,c) in direction
					// d. Cells are scanned top to bottom, left to right, so only up, up-right,
					// left and up-left read an already computed neighbour. These four cover every
					// line orientation; the other four leave every count at 1.
					int[,] subTable = new int[Rows, Columns];
					for (int r = 0; r < Rows; r++)
						for (int c = 0; c < Columns; c++)
							if (table[r,c]!=0)
							{
								subTable[r, c] = 1;
								if (Inside(r+dir[d].Y, c+dir[d].X) && table[r,c] == table[r+dir[d].Y, c+dir[d].X])
									subTable[r, c] = subTable[r+dir[d].Y, c+dir[d].X] + 1;

								// Remove segmentos mayores de 5
								if (subTable[r, c] > 5)
									pos[r,c] = true;

								// At exactly five the whole run is marked by stepping back along
								// d; longer runs mark only their newest cell. For six equal ids in
								// columns 0 to 5 with d pointing left, column 4 marks columns 0 to
								// 4, then column 5 marks itself.
								if (subTable[r, c] == 5)
									for (int i = 0; i < 5; i++)
										pos[r + dir[d].Y * i, c + dir[d].X * i] = true;
							}
				}

			ArrayList ptos = new ArrayList(), ids = new ArrayList();
			for (int r=0; r<Rows; r++)
				for (int c=0; c<Columns; c++)
					if (pos[r, c])
					{
						ptos.Add(new Point(c, r));
						ids.Add(table[r, c]);
					}

			// Handlers run before the cells are cleared, so both arrays describe the removed
			// pieces.
			if (ptos.Count > 0)
				onRemove((Point[])ptos.ToArray(typeof(Point)), (int[])ids.ToArray(typeof(int)));
			foreach (Point p in ptos)
				table[p.Y, p.X] = 0;
		}

		private bool Inside(int r, int c)
		{
			return (r>=0 && r<Rows && c>=0 && c<Columns);
		}

		private Point[] GoingTo(int row, int column)
		{
			ArrayList siguientes = new ArrayList(4), ptosCiclo;
			int[,] distance = new int[table.GetLength(0),table.GetLength(1)];
			bool llego = false;

			// distance holds BFS distance plus one: the start is 1 and 0 means unvisited. Only empty
			// cells are entered, so an occupied target (including the active cell itself) is never
			// reached and yields an empty path.
			distance[active.Y, active.X] = 1;
			siguientes.Add(new Point(active.X, active.Y));
			//seguir el trabajo
			do
			{
				ptosCiclo = new ArrayList();
				foreach(Point p in siguientes)
					for (int j = 0; j < 4; j++)
						if (Inside(p.Y + direction[j].Y, p.X + direction[j].X) &&
                            table[p.Y + direction[j].Y, p.X + direction[j].X] == 0 && 
                            distance[p.Y + direction[j].Y, p.X + direction[j].X] == 0)
						{
							if (p.Y + direction[j].Y == row && p.X + direction[j].X == column)
								llego = true;
							distance[p.Y + direction[j].Y, p.X + direction[j].X] = distance[p.Y, p.X]+1;
							ptosCiclo.Add(new Point(p.X + direction[j].X, p.Y + direction[j].Y));
						}
				// The search stops after the layer that reaches the target, or when a layer adds
				// no cells.
				siguientes = ptosCiclo;
			}
			while (siguientes.Count > 0 && !llego);
			if (!llego)
				return new Point[] {};

            // formar el camino resultado
            Point[] result = new Point[distance[row, column]];
            // result has one more slot than the step count, so result[0] becomes the active cell.
            // A target two steps right has distance 3 and gives active, middle, target.
            result[result.Length - 1] = new Point(column, row);
            Point from = new Point(column, row);
            // Any neighbour whose distance is exactly one lower lies on a shortest path.
            for (int i = result.Length - 2; i >= 0; i--)
                for (int j = 0; j < 4; j++)
                    if (Inside(from.Y + direction[j].Y, from.X + direction[j].X) &&
                        distance[from.Y + direction[j].Y, from.X + direction[j].X] == distance[from.Y, from.X] - 1)
                    {
                        result[i] = new Point(from.X + direction[j].X, from.Y + direction[j].Y);
                        from = result[i];
                        break;
                    }
            return result;
        }
	}

	public delegate void GameAction(Point[] ptos, int[] ids);
}
