/*
 * Two NPC states, with Idle as the zero default and Moving.
 */
namespace ralriro.belterio.characters.npc.types
{
    public enum NPCState
    {
        Idle, Moving
    }
}
