// Stand-in for Rewired, the controller input plug-in: one Player per id, reporting the buttons and
// axes that the host sets for the current frame.
using System.Collections.Generic;

namespace Rewired {
    public static class ReInput {
        public static readonly PlayerHelper players = new PlayerHelper();
    }

    public class PlayerHelper {
        readonly Dictionary<int, Player> playersById = new Dictionary<int, Player>();

        public Player GetPlayer(int playerId) {
            if (!playersById.ContainsKey(playerId)) {
                playersById[playerId] = new Player();
            }
            return playersById[playerId];
        }
    }

    public class Player {
        /// <summary>
        /// Host side: the actions pressed in this frame and the axes' values.
        /// </summary>
        public readonly HashSet<string> buttonsDown = new HashSet<string>();
        public readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public bool GetButtonDown(string actionName) {
            return buttonsDown.Contains(actionName);
        }

        public float GetAxis(string actionName) {
            axes.TryGetValue(actionName, out float value);
            return value;
        }
    }
}
