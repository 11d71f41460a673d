/*
 * Interaction asset that calls StartFading on the interacting object. It expects a
 * HideInteraction, since the as-cast gives null for any other type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlateInteractionSO", menuName = "Interactions/Hide")]
public class HideInteractionSO : ObjectActionSO
{
    public override void ObjectAction(ObjectInteraction objectInteraction)
    {
        (objectInteraction as HideInteraction).StartFading();
    }
}
