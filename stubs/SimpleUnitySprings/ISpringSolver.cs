// Stand-in for the ISpringSolver interface of the SimpleUnitySprings library (outside package, not available here).
namespace SimpleUnitySprings {
    public interface ISpringSolver {
        // Moves value and velocity toward target over deltaTime seconds. Once within the config's
        // precision the spring is put exactly on target at rest. Returns false when it was already
        // there at rest (nothing changed), true otherwise.
        bool Solve(ref float value, ref float velocity, float target, SpringConfig config, float deltaTime);
    }
}
