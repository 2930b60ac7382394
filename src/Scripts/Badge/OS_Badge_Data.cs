/*
 * Holds one badge entry as a value type: a game id plus icon and store URLs, whose fields are
 * visible only within this assembly.
 */
namespace Percent.Badge {
    public struct BadgeData {
        internal int    gameId;
        internal string iconUrl;
        internal string storeUrl;
    }
}
