// Stand-in for the NuGet package WinFormAnimation (not served here): the easing functions that
// CircularProgressBar's AnimationFunction names.
namespace WinFormAnimation
{
    public enum KnownAnimationFunctions { None, Liner }

    public static class AnimationFunctions
    {
        /// <summary>Value at <paramref name="time"/> of a change from beginningValue by changeInValue lasting duration.</summary>
        public delegate float Function(float time, float beginningValue, float changeInValue, float duration);

        public static float Liner(float time, float beginningValue, float changeInValue, float duration)
            => changeInValue * time / duration + beginningValue;

        /// <summary>None jumps straight to the end value.</summary>
        public static Function FromKnown(KnownAnimationFunctions known)
            => known == KnownAnimationFunctions.Liner ? Liner : (Function)((t, b, c, d) => b + c);
    }
}
