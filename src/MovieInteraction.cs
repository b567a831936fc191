/*
 * Adds nothing to ObjectInteraction, so it behaves exactly like the base interaction.
 */
using UnityEngine;

public class MovieInteraction : ObjectInteraction {
}
