using UnityEngine;

namespace Game.Controller
{
    /// <summary>
    /// Plays each sound on an object from the audio pool, named after its clip and sent back to the
    /// pool when the clip ends, and loops the music. Home's switches are 1 for off: "MusicSound"
    /// silences the sounds and "MusicMusic" the music.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance { get; private set; }
        public AudioSource music;
        public AudioClip gClick, gError, gBuildSuccess, gVictory, gGameOver, gSun, sGun, sFrozen, sFlame, sThunder, sSwing, sLazer, sWolfman, sKungfu, sSongoku, sLight, sHock, sWith, sRocket, sTrap;
        /// <summary>
        /// How many copies of one sound may play at once.
        /// </summary>
        private int limit = 3;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            if (PlayerPrefs.GetInt("MusicMusic") == 0)
            {
                music.loop = true;
                music.Play();
            }
        }

        void Update()
        {
            foreach (GameObject go in ObjectPoolerManager.Instance.AudioPooler.PooledObjects)
            {
                if (go.activeSelf && !go.GetComponent<AudioSource>().isPlaying)
                {
                    go.SetActive(false);
                }
            }
        }

        private void play(AudioClip clip)
        {
            if (PlayerPrefs.GetInt("MusicSound") == 1 || ValriroUtil.isAudioExit(clip.name, limit))
            {
                return;
            }
            GameObject go = ObjectPoolerManager.Instance.AudioPooler.GetPooledObject();
            go.name = clip.name;
            go.SetActive(true);
            go.GetComponent<AudioSource>().clip = clip;
            go.GetComponent<AudioSource>().Play();
        }

        public void PlayGClick() { play(gClick); }
        public void PlayGError() { play(gError); }
        public void PlayGBuildSuccess() { play(gBuildSuccess); }
        public void PlayGVictory() { play(gVictory); }
        public void PlayGGameOver() { play(gGameOver); }
        public void PlayGSun() { play(gSun); }
        public void PlaySGun() { play(sGun); }
        public void PlaySFrozen() { play(sFrozen); }
        public void PlaySFlame() { play(sFlame); }
        public void PlaySThunder() { play(sThunder); }
        public void PlaySSwing() { play(sSwing); }
        public void PlaySLazer() { play(sLazer); }
        public void PlaySWolfman() { play(sWolfman); }
        public void PlaySKungfu() { play(sKungfu); }
        public void PlaySSongoku() { play(sSongoku); }
        public void PlaySLight() { play(sLight); }
        public void PlaySHock() { play(sHock); }
        public void PlaySWith() { play(sWith); }
        public void PlaySRocket() { play(sRocket); }
        public void PlaySTrap() { play(sTrap); }
    }
}
