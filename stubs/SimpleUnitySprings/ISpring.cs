// Stand-in for the ISpring<T> interface of the SimpleUnitySprings library (outside package, not available here).
namespace SimpleUnitySprings {
    public interface ISpring<T> {
        // Advances the spring by deltaTime; true while it still moves (or waits on a delayed target).
        bool Tick(float deltaTime);
        // Sets a new target, taking effect after delay seconds of Tick time.
        ISpring<T> To(T value, float delay = 0);
        // Jumps to value and stops there.
        ISpring<T> Instant(T value);
        T Get();
        T GetVelocity();
        ISpring<T> AddImpulse(T impulse);
    }
}
