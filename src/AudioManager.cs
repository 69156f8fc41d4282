/*
 * Plays one-shot sound effects through pooled objects on behalf of other scripts, which reach it
 * through the static Instance set in Awake. Each public Play method chooses a clip and starts one
 * of two PlaySound coroutines. The coroutine takes an object from ObjectPoolerManager's
 * soundPooler, activates it, plays the clip, waits the clip's length and then deactivates it. The
 * capped variant also names the pooled object after the clip and can skip playback when too many
 * copies are already playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so calls made before this component has awoken find it null; if several
    /// AudioManagers exist, the last one to wake wins.
    /// </summary>
    public static AudioManager Instance { get; private set; }

    public AudioClip t1, t2, t3, t3_2, t5, t7, t8, t10, t10_1;
    public AudioClip gUpgrade, gSell, gFlag, gBuildSuccess, gClick, gClick2, gEnemyDeath1, gEnemyDeath2;
    public AudioClip gError, gLose, gWarning, gWarning2, gWin, gCoin, gHit;

    public List<AudioClip> effect;
    public List<AudioClip> enemy;
    private void Awake()
    {
        Instance = this;
    }

    public void PlayEnemy(int state)
    {
        // State is 1-based: state 1 plays enemy[0]; 0 or a value above the list count throws.
        StartCoroutine(PlaySound(enemy[state - 1], 1));
    }

    public void PlayEffect(int state)
    {
        // States 1 to 4 map to effect[0] to effect[3]; any other state plays nothing.
        int limit = 3;
        switch (state)
        {
            case 1:
                StartCoroutine(PlaySound(effect[0], limit));
                break;
            case 2:
                StartCoroutine(PlaySound(effect[1], limit));
                break;
            case 3:
                StartCoroutine(PlaySound(effect[2], limit));
                break;
            case 4:
                StartCoroutine(PlaySound(effect[3], limit));
                break;
        }
    }

    public void PlayGEDeath(int state)
    {
        // State 1 plays gEnemyDeath2 and every other value plays gEnemyDeath1.
        if (state == 1)
        {
            StartCoroutine(PlaySound(gEnemyDeath2, 3));
        }
        else
        {
            StartCoroutine(PlaySound(gEnemyDeath1, 3));
        }
    }

    public void PlayGHit()
    {
        StartCoroutine(PlaySound(gHit, 3));
    }
    public void PlayGCoin()
    {
        StartCoroutine(PlaySound(gCoin, 3));
    }
    public void PlayGUpgrade()
    {
        StartCoroutine(PlaySound(gUpgrade));
    }
    public void PlayGSell()
    {
        StartCoroutine(PlaySound(gSell));
    }
    public void PlayGFlag()
    {
        StartCoroutine(PlaySound(gFlag));
    }
    public void PlayGBuildSuccess()
    {
        StartCoroutine(PlaySound(gBuildSuccess));
    }
    public void PlayGError()
    {
        StartCoroutine(PlaySound(gError));
    }
    public void PlayGGameOver()
    {
        StartCoroutine(PlaySound(gLose));
    }
    public void PlayGClick()
    {
        StartCoroutine(PlaySound(gClick));
    }
    public void PlayGClick2()
    {
        StartCoroutine(PlaySound(gClick2));
    }
    public void PlayGWarning()
    {
        StartCoroutine(PlaySound(gWarning));
    }
    public void PlayGWarning2()
    {
        StartCoroutine(PlaySound(gWarning2));
    }
    public void PlayGVictory()
    {
        StartCoroutine(PlaySound(gWin));
    }

    public void PlayTowerInit(int state)
    {
        // Default cap of 3, lowered to 2 for states 1, 2 and 5. States 11 and 12 reuse the t3_2
        // and t10_1 clips, and states 4, 6, 9 or unlisted values play nothing.
        int limit = 3;

        switch (state)
        {
            case 1:
                limit = 2;
                StartCoroutine(PlaySound(t1, limit));
                break;
            case 2:
                limit = 2;
                StartCoroutine(PlaySound(t2, limit));
                break;
            case 3:
                StartCoroutine(PlaySound(t3, limit));
                break;
            case 5:
                limit = 2;
                StartCoroutine(PlaySound(t5, limit));
                break;
            case 7:
                StartCoroutine(PlaySound(t7, limit));
                break;
            case 8:
                StartCoroutine(PlaySound(t8, limit));
                break;
            case 10:
                StartCoroutine(PlaySound(t10, limit));
                break;
            case 11:
                StartCoroutine(PlaySound(t3_2, limit));
                break;
            case 12:
                StartCoroutine(PlaySound(t10_1, limit));
                break;
        }
    }

    IEnumerator PlaySound(AudioClip clip)
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so sound plays until MusicSound is
        // stored as nonzero. This variant has no cap and leaves the pooled object's name
        // unchanged.
        if (PlayerPrefs.GetInt("MusicSound") == 0 && ObjectPoolerManager.Instance.soundPooler != null)
        {
            GameObject go = ObjectPoolerManager.Instance.soundPooler.GetPooledObject();
            go.SetActive(true);
            go.GetComponent<AudioSource>().PlayOneShot(clip);
            yield return new WaitForSeconds(clip.length);
            go.SetActive(false);
        }
    }
    /// <summary>
    /// Capped variant: skips playing when isAudioExist reports the limit for this clip name is
    /// already reached.
    /// </summary>
    IEnumerator PlaySound(AudioClip clip, int limit)
    {

        if (PlayerPrefs.GetInt("MusicSound") == 0 && ObjectPoolerManager.Instance.soundPooler != null && !ValriroUtil.isAudioExist(clip.name, limit))
        {
            GameObject go = ObjectPoolerManager.Instance.soundPooler.GetPooledObject();
            go.SetActive(true);
            // The object takes the clip's name, the same string the cap check is given.
            go.name = clip.name;
            go.GetComponent<AudioSource>().PlayOneShot(clip);
            // The object stays active for the clip's full length and then returns to the pool by
            // being deactivated.
            yield return new WaitForSeconds(clip.length);
            go.SetActive(false);
        }

    }
}
