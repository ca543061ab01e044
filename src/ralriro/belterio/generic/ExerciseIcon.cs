/*
 * Exercise icon kinds, and a serializable pair that ties one of them to its Sprite.
 */
using UnityEngine;

namespace ralriro.belterio.generic
{
    /// <summary>
    /// Because this pair is Serializable, it can be filled in Unity-serialized fields to map each
    /// ExerciseIcon to a picture.
    /// </summary>
    [System.Serializable]
    public struct ExerciseIconSprite
    {
        public ExerciseIcon type;
        public Sprite sprite;
    }

    public enum ExerciseIcon
    {
        Chant, Video, Candyland, CardHero, CarnivalFair, DigTheCandy, DotDot,
        EyeInTheSky, Flashcards, MagicalForest, Playroom, Playroom2, SortThePuzzle,
        SpaceTravels, StarryNight, StrawberryFields, SuperHeroes, SuperHeroesUnited,
        TrainRide, UpAndAway, UpAndAway2, WordRide, NumbersAhoy, TreasureHunt, 
        FunWithNumbers
    }
}
