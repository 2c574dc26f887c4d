/*
 * Adds nothing to tk2dLocalizer, so its Localize call does nothing.
 */
using UnityEngine;

public class tk2dSpriteLocalizer : tk2dLocalizer {
}
