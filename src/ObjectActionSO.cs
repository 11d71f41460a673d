/*
 * Base asset for what an interactable does. ObjectInteraction passes itself in, and each subclass
 * casts the argument to the component type it expects.
 */
using UnityEngine;

public abstract class ObjectActionSO : ScriptableObject
{
    public abstract void ObjectAction(ObjectInteraction objectInteraction);
}
