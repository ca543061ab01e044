/*
 * Every sound effect and music cue, named by place, footstep surface, button or game event.
 */
namespace ralriro.belterio.db
{
    /// <summary>
    /// Enum containing all SFX.
    /// </summary>
    public enum SoundType
    {
        Music, SciFi, MainHall, Lab, Gym, Dormroom, StepsConcrete, StepsSand,
        StepsGrass, StepsWater, StepsWood, StepsCarpet, StepsPianoStairs, PickUp, Jetpack,
        Door, FlyingCar, PlaceFerniture, Dialogue, ButtonCommon, ButtonTask, ButtonAvatar,
        ButtonMap, ButtonProfile, ButtonMission, ButtonRoom, Clue, Congratulations,
        GameConsole, Shop, Buy, Slider, Teleport, WellDone, ButtonOptions,
        /// <summary>
        /// None sits near the end, so a default or zero SoundType is Music, not None.
        /// </summary>
        ButtonJetpack, ButtonFurniture, None, AmusementParkRide
    }
}
