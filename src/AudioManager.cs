/*
 * Holds the game's sound clips and plays them through one AudioSource, reached by other scripts
 * via AudioManager.instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
        public static AudioManager instance;

        public AudioSource audioSourcePlayer    = null;
        public AudioClip audioDiceRoll       = null;
        public AudioClip audioFireworks      = null;
        public AudioClip audioExplosion      = null;
        public AudioClip audioSelect         = null;

        // Use this for initialization
        void Awake() {
            instance = this;
        }

        void Start()
        {

        }
    
        // Update is called once per frame
        void Update () {
            
        }

        /// <summary>
        /// Swapping the clip and calling Play restarts the single source, so a new sound cuts off
        /// whatever was playing.
        /// </summary>
        public void Play(AudioClip clip) {
                audioSourcePlayer.clip = clip;
                audioSourcePlayer.Play();
        }
    }
