/*
 * Interaction asset that calls Fade on the interacting object. It expects a WardrobeInteraction,
 * since the as-cast gives null for any other type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WardrobeInteractionSO", menuName = "JUMP/Wardorbe")]
public class WardrobeInteractionSO : ObjectActionSO
{
    public override void ObjectAction(ObjectInteraction objectInteraction)
    {
        (objectInteraction as WardrobeInteraction).Fade();
    }
}
