/*
 * Implementers expose one read-only InteractTarget of type InteractableTargetID.
 */
using UnityEngine;

public interface IInteractionNode {
	public abstract InteractableTargetID InteractTarget { get; }
}
