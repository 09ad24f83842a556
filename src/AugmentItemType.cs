/*
 * Lists the kinds of augment item a mapping entry's type attribute names.
 */
using UnityEngine;

public enum AugmentItemType
{
    VIDEO_FIT,
    VIDEO_SCALED,
    PREFAB_STATIC,
    PREFAB_PLAYABLE,
    PREFAB_INFO,
    PREFAB_INTERACTABLE
}
