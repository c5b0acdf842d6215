/*
 * Default vibration hook that does nothing, for platform classes to override.
 */
namespace SDK {

    public class CommonClassBase
    {
        public virtual void ShootVibrate()
        {

        }
    }

}
