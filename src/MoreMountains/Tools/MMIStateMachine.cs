namespace MoreMountains.Tools
{
	/// <summary>
	/// An interface to be used on your state machines
	/// </summary>
	public interface MMIStateMachine
	{
		/// <summary>
		/// Stores if this state machine should trigger events or not
		/// </summary>
		bool TriggerEvents { get; set; }

	}
}
