// Stand-in for Rewired's ReInput (no hardware is read): players kept per id, action table lookups.
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        private static readonly PlayerHelper playerHelper = new PlayerHelper();
        private static readonly MappingHelper mappingHelper = new MappingHelper();

        public static PlayerHelper players
        {
            get { return playerHelper; }
        }

        public static MappingHelper mapping
        {
            get { return mappingHelper; }
        }

        public sealed class PlayerHelper
        {
            private readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();

            internal PlayerHelper()
            {
            }

            // Each id gets one Player for the whole run; negative ids are not players (null, as Rewired returns).
            public Player GetPlayer(int playerId)
            {
                if (playerId < 0)
                {
                    return null;
                }
                Player player;
                if (!byId.TryGetValue(playerId, out player))
                {
                    player = new Player(playerId);
                    byId[playerId] = player;
                }
                return player;
            }
        }

        public sealed class MappingHelper
        {
            internal MappingHelper()
            {
            }

            public InputAction GetAction(int actionId)
            {
                return StandInInputData.GetAction(actionId);
            }
        }
    }
}
