// Stand-in for Opsive.UltimateCharacterController.Game.LayerManager: the character controller's layer numbers (chosen here: Character 31, SubCharacter 30, Interactable 29).
namespace Opsive.UltimateCharacterController.Game
{
    public static class LayerManager
    {
        public const int Character = 31, SubCharacter = 30, Interactable = 29;
    }
}
