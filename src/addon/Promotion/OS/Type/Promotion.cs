/*
 * Enumerates five promotion formats; IMAGE takes the default value 0 and BADGE takes 4.
 */
using UnityEngine;

namespace Percent {
    public enum PromotionType {
        IMAGE,
        SLIDE,
        VIDEO,
        PLAYABLE,
        BADGE,
    }
}
