namespace LorvaTor
{
    /// <summary>
    /// A life-cycle attacher with its own enable hooks: Init runs once, on the first enable and
    /// before the first Late_OnEnable; Late_OnEnable and Late_OnDisable then follow every enable
    /// and disable, after the registration with LifeCycleManager has been made or dropped.
    /// </summary>
    public abstract class LateBehaviour : LifeCycleAttacher
    {
        private bool m_IsInit;

        protected virtual void Init()
        {
        }

        protected virtual void Late_OnEnable()
        {
        }

        protected virtual void Late_OnDisable()
        {
        }

        public override void OnEnable()
        {
            base.OnEnable();

            if (!m_IsInit)
            {
                m_IsInit = true;
                Init();
            }

            Late_OnEnable();
        }

        public override void OnDisable()
        {
            base.OnDisable();
            Late_OnDisable();
        }
    }
}
