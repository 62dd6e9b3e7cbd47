using System.Text;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Drives the game as the program does: the start's builders and the engine's commands.</summary>
    public static class Play
    {
        /// <summary>Runs the commands in order and returns what they printed.</summary>
        public static string Do(params string[] commands)
        {
            var output = new StringBuilder();
            foreach (var command in commands)
                output.Append(Engine.Execute(command));
            return output.ToString();
        }

        /// <summary>Starts the program and plays from the splash screen to the galaxy map.</summary>
        public static void ToMap()
        {
            Program.Boot();
            Do("wait 2");
            if (GameObject.Find("LegalAcceptButton") != null)
                Do("click LegalAcceptButton");
            Do("wait 1", "tap 540 960", "wait 4");
        }

        /// <summary>Cell (x, y)'s centre on the screen, as " X Y" for a tap or drag command.</summary>
        public static string Cell(int x, int y)
        {
            var p = BaseGrid.Instance.Cells[x, y].position;
            return " " + Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
        }
    }
}
