/*
 * Plays and stops sounds by id. soundIds and audioSources are parallel arrays, so the source at
 * index i plays the id at index i. The last AudioManager to run Awake becomes Instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public static AudioManager Instance;

    public SoundIds[] soundIds;

    public AudioSource[] audioSources;

    private void Awake() {
        Instance = this;
    }

    public void PlaySound(SoundIds SOUND_ID) {

        if (audioSources == null || soundIds == null) {
            return;
        }

        // The sound-off setting blocks starting sounds but not stopping them.
        if (!LocalDataManager.isSound()) {
            return;
        }

        for (int i = 0; i < soundIds.Length; i++)
        {
            if (soundIds[i] == SOUND_ID)
            {
                // If the matching index has no source, the search goes on to a later entry with
                // the same id. A source that is already playing is left alone, not restarted.
                if (i < audioSources.Length && audioSources[i] != null)
                {
                    if (audioSources[i].isPlaying)
                    {
                        break;
                    }
                    else {
                        audioSources[i].Play();
                        break;
                    }
                }
            }
        }


    }

    public void StopSound(SoundIds SOUND_ID) {
        if (audioSources == null || soundIds == null) {
            return;
        }

        for (int i = 0; i < soundIds.Length; i++) {
            if (soundIds[i] == SOUND_ID) {
                if (i < audioSources.Length && audioSources[i] != null) {
                    audioSources[i].Stop();
                    break;
                }
            }
        }
    }

}
