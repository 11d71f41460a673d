/*
 * Interaction asset that calls StartFading on the interacting object. It expects that object to be
 * a ClothesInteraction, since the as-cast gives null for any other type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlateInteractionSO", menuName = "Interactions/Clothes")]
public class ClothesInteractionSO : ObjectActionSO
{
    public override void ObjectAction(ObjectInteraction objectInteraction)
    {
        (objectInteraction as ClothesInteraction).StartFading();
    }
}
