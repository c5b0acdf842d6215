/*
 * Shows a muzzle flash for lifeTime seconds each time play is called. Awake hides the object, and
 * play resets the timer and shows it. Update steps the child particle system by unscaled time, so
 * the flash also runs while timeScale is 0, and hides the object once the timer passes lifeTime.
 */
using UnityEngine;


	public class MuzzleFlashAnimate : MonoBehaviour
	{
        private ParticleSystem _particle;

		//粒子存活时间
		public float lifeTime = 0.2f;

		//当前存活时间
		private float _currTime;

		//oringinal transform
		private Transform _cacheTransform;

		private Vector3 _cacheLocalEulerAngle;
		void Awake()
		{
            _cacheTransform = transform;
            _cacheLocalEulerAngle = transform.localEulerAngles;
            _particle = GetComponentInChildren<ParticleSystem>();
            this.gameObject.SetActive(false);
        }

		void Update ()
		{
            _currTime += Time.unscaledDeltaTime;
            if (_currTime > lifeTime )
            {
                this.gameObject.SetActive(false);
            }
            _particle.Simulate(Time.unscaledDeltaTime, false, false);
            _particle.Play();
		}

		public void play()
		{
			_currTime = 0;
			this.gameObject.SetActive(true);

		}
}
