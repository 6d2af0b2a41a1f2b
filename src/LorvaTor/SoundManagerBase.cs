using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Plays sound effects on the AudioSource beside it; effects stay silent while the player has
    /// muted them.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SoundManagerBase : LifeCycleAttacher
    {
        private AudioSource m_AudioSource;

        protected override int GetExecutionOrder() => Constants.ExecutionOrder_SoundManager;

        /// <summary>
        /// Plays i_Clip once at i_Volume (0 to 1) over whatever already plays; a null clip is
        /// ignored.
        /// </summary>
        public void PlaySFX(AudioClip i_Clip, float i_Volume = 1)
        {
            if (i_Clip == null || StorageManager.StorageData.IsSFXMuted)
            {
                return;
            }

            if (m_AudioSource == null)
            {
                m_AudioSource = GetComponent<AudioSource>();
            }

            m_AudioSource.PlayOneShot(i_Clip, i_Volume);
        }
    }
}
