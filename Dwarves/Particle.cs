using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dwarves
{
    public class Particle
    {
        public Vector2 m_v2Origin;
        public Vector2 m_v2Position;
        public Vector2 m_v2Direction;
        public float m_fCounter = 0f;

        //velocity of the particle, trigger for acceleration and power of accel
        public float m_fVelocity;
        public float m_fAcceleration;

        //triggers after which duration of this particles time to exist should acceleration kick in? defaults to off
        public float m_fAlphaTrigger = 100000f;
        public float m_fScaleTrigger = 10000f;
        public float m_fAccelerationTrigger = 10000f;

        public float m_fRotation;
        public float m_fRotationSpeed;

        public string m_sRotationDirection;

        /// <summary>
        /// Scale and alpha both start at 1 with multiples of 1, so a particle is unchanged until
        /// these are set.
        /// </summary>
        public float m_fScale = 1f;
        public float m_fScaleMultiple = 1f;
        public float m_fScaleDerivate = 1f; //only affects scaling of value between 0<scale<1 or higher<scale<infinity!

        public float m_fAlpha = 1f;
        public float m_fAlphaMultiple = 1f;
        public float m_fAlphaDerivate = 1f; //only affects opacity of value between 0<alpha<1 or higher<alpha<infinity!

        public Vector2 m_v2Destination = Vector2.Zero;
        public float m_fTimeBeforeHoming = -1f;

        /// <summary>
        /// The counter is compared against this duration; the default is 100.
        /// </summary>
        public float m_fTimeToExist = 100f;
        public bool m_bDestroyWhenInvisible = true; // destroy when alpha get below zero? true is recommended to save performance as particles get re-used!

        public string m_sBehaviour;
        public string m_sTexture;

        /// <summary>
        /// White leaves the texture colours untinted.
        /// </summary>
        public Color m_cColor = Color.White;
    }
}
