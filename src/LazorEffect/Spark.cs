/*
 * Builds a one-shot particle burst. Initialize creates a separate spark object with a rigidbody,
 * an ellipsoid emitter, an animator and a renderer, and leaves emission off. Explode turns
 * emission on and pushes the body. Each physics step then shrinks the particles, and once flyTime
 * has passed after emitTime, Update destroys the spark object and this component.
 */
using UnityEngine;

namespace Brametro
{
    public class Spark : MonoBehaviour
    {
        private ParticleEmitter emitter_spark;
        private GameObject go_spark;
        private float emitTime = 0;
        private float flyTime = 5;

        public void Initialize(Material mat, Transform parent, float size)
        {
            transform.position = parent.position;
            go_spark = new GameObject("LazorEffect Spark");
            go_spark.transform.position = parent.position;

            go_spark.AddComponent<Rigidbody>();
            go_spark.rigidbody.mass = 1;

            emitter_spark = go_spark.AddComponent("EllipsoidParticleEmitter") as ParticleEmitter;
            ParticleAnimator particleAnimator = go_spark.AddComponent<ParticleAnimator>();

            go_spark.AddComponent<ParticleRenderer>();
            go_spark.renderer.material = mat;

            (go_spark.renderer as ParticleRenderer).uvAnimationXTile = 4;
            (go_spark.renderer as ParticleRenderer).uvAnimationYTile = 4;

            // Emission stays off until Explode. Particle size ranges from size to 1.25 times size,
            // e.g. from 0.2 to 0.25.
            emitter_spark.emit = false; emitter_spark.minSize = size; emitter_spark.maxSize = size * 1.25f;
            emitter_spark.minEnergy = 1; emitter_spark.maxEnergy = 1.2f;
            emitter_spark.minEmission = 50; emitter_spark.maxEmission = 50;
            particleAnimator.rndForce = new Vector3(10f, 10f, 10f);
            particleAnimator.sizeGrow = -0.75f;
        }

        public void Explode(Vector3 force)
        {
            emitter_spark.emit = true;
            go_spark.rigidbody.AddForce(force);
            emitTime = Time.time;
        }


        public void FixedUpdate()
        {
            // This compounds on every fixed step, so at 50 steps a second the sizes fall to about
            // 0.98^50 ≈ 0.36 of their value each second.
            emitter_spark.minSize *= 0.98f;
            emitter_spark.maxSize *= 0.98f;
        }


        public void Update()
        {
            if (emitTime + flyTime < Time.time)
            {
                // The spark object is not a child of this one, so it is destroyed explicitly
                // before the component removes itself.
                Destroy(go_spark);
                Destroy(this);
            }
        }
    }
}
