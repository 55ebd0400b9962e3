/*
 * Plain data with no behavior: an authorization flag, team, user profile and an Info holding map
 * and mode ids plus a Config of bot chance and range values.
 */
using TankNetwork;

namespace HandlerResponses
{
    public class PlayerJoinedResponse
    {
        public class Config
        {
            public float botsUpgradesExpMax;
            public float botsUpgradesExpMin;
            public float botsSkillChance;
            public float botsDecalChance;
            public float botsPatternChance;
        }
        public class Info
        {
            public UniqueId mapId;
            public UniqueId modeId;
            /// <summary>
            /// Null until assigned.
            /// </summary>
            public Config config;



        }
        public bool isAuthorized;
        public GameTeam team;
        public UserProfile user;
        public Info info;
        
    }
}
