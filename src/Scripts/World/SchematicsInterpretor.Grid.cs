namespace SequenceWorldMap
{
    public partial class SchematicsInterpretor
    {
        /// <summary>
        /// Splits the grid lines into cells, indexed [column, row]. Missing cells are empty (void).
        /// </summary>
        private string[,] InterpretGrid(string[] gridLines, SchematicOptions options)
        {
            string[,] grid = new string[options.Width, options.Height];
            for (int y = 0; y < options.Height; y++)
            {
                string[] cells = y < gridLines.Length ? gridLines[y].Split(',') : new string[0];
                for (int x = 0; x < options.Width; x++)
                {
                    grid[x, y] = x < cells.Length ? cells[x].Trim() : string.Empty;
                }
            }
            return grid;
        }
    }
}
