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

        /// <summary>Exceptions logged since <see cref="TutorialOff"/>.</summary>
        public static int Exceptions;

        /// <summary>Saves the tutorial as switched off (it blocks most ways in) and counts the exceptions logged from now on.</summary>
        public static void TutorialOff()
        {
            TutorialData.Instance.IsEnabled = false;
            TutorialData.Save(TutorialData.Instance);
            Application.logMessageReceived += (m, s, t) => { if (t == LogType.Exception) Exceptions++; };
        }

        /// <summary>Boots with the tutorial off and flies from the map to the space station.</summary>
        public static void ToStation()
        {
            TutorialOff();
            ToMap();
            Do("tap 188 1440", "wait 3");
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
