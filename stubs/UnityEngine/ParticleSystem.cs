// Stand-in for UnityEngine's ParticleSystem (Unity engine, not available here). Nothing is drawn; each
// emitted particle lives main.startLifetime seconds of scaled time, and particleCount falls as they die.
using System.Collections.Generic;

namespace UnityEngine {
    public class ParticleSystem : Component {
        float startLifetime = 5f;
        float duration = 5f;
        bool loop = true;
        /// <summary>The remaining lifetime of each live particle.</summary>
        readonly List<float> particles = new();
        bool playing;
        float playedSeconds;

        /// <summary>Playing from Play until Stop; a system that does not loop stops by itself once its duration has passed and its particles are gone.</summary>
        public bool isPlaying => playing;
        public int particleCount => particles.Count;
        public MainModule main => new MainModule(this);

        public void Play(bool withChildren = true) {
            foreach (var system in Systems(withChildren)) {
                if (system.playing || !system.gameObject.activeInHierarchy) continue;
                system.playing = true;
                system.playedSeconds = 0f;
            }
        }

        /// <summary>Stops emitting; live particles run out their lifetimes.</summary>
        public void Stop(bool withChildren = true) {
            foreach (var system in Systems(withChildren)) system.playing = false;
        }

        public void Emit(int count) => Emit(new EmitParams(), count);

        public void Emit(EmitParams emitParams, int count) {
            for (int i = 0; i < count; i++) particles.Add(startLifetime);
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        void Update() {
            float dt = Time.deltaTime;
            for (int i = 0; i < particles.Count; i++) particles[i] -= dt;
            particles.RemoveAll(remaining => remaining <= 0f);
            if (!playing) return;
            playedSeconds += dt;
            if (!loop && playedSeconds >= duration && particles.Count == 0) playing = false;
        }

        /// <summary>Writes through to its system, as the engine's module structs do.</summary>
        public struct MainModule {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) {
                this.system = system;
            }

            public MinMaxCurve startLifetime { get => system.startLifetime; set => system.startLifetime = value.constant; }
            public float duration { get => system.duration; set => system.duration = value; }
            public bool loop { get => system.loop; set => system.loop = value; }
        }

        public struct MinMaxCurve {
            public float constant { get; set; }

            public MinMaxCurve(float constant) {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct EmitParams {
            /// <summary>Where the particles start; nothing here reads particle positions.</summary>
            public Vector3 position { get; set; }
            public bool applyShapeToPosition { get; set; }
        }
    }
}
