/*
 * Interaction asset for the plate. It expects a PlateInteraction, since the as-cast gives null for
 * any other type. It turns on the front-door plate and then starts the sister sequence.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlateInteractionSO", menuName = "Interactions/Plate")]
public class PlateInteractionSO : ObjectActionSO
{
    public override void ObjectAction(ObjectInteraction objectInteraction)
    {
        PlateInteraction plateInteraction = objectInteraction as PlateInteraction;
        
        // The front-door plate is shown before the door starts to open.
        plateInteraction.PlateFrontDoor.SetActive(true);
        plateInteraction.SisterAction();
    }
}
