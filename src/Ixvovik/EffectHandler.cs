/*
 * Identifies one effect request by EffectId and records which AudioManager pool slot it holds;
 * InstanceId -1 means no slot, and ResetInstance restores it.
 */
using System;
using UnityEngine;
namespace Ixvovik{
	[Serializable]
	public class EffectHandler {

        public enum EffectTypes {
            TypeDefault = -1,
            TypeAudio = 0,
            TypeParticle = 1,
            TypeCamera = 2,
        }
		public EffectTypes EffectType = EffectTypes.TypeDefault;
		public String EffectId;
		private int _instanceId = -1;
		public string Path { get; set; }
		public int InstanceId {
			get {
				return _instanceId;
			}
			set {
				_instanceId = value;
			}
		}

		public void ResetInstance() {
			_instanceId = -1;
		}
	}
}
