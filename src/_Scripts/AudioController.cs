/*
 * Central sound player for the game: plays clips by sound ID on background, UI, item, player,
 * mouse or pooled sources, and can stop each channel. Start fills a clip dictionary asynchronously
 * from the SoundList table, keyed by sound ID name plus role number, so Play stays silent for any
 * key whose clip has not arrived yet. SetAudioSource must run once a player object exists. It
 * creates the player, item and pooled sources that Play types 3 to 5 rely on. SoundOff is shared
 * state: while it is true, Play and Stop return without doing anything.
 */
using GameCommon;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The required AudioSource on this object becomes BackgroundAS in Start, and the SoundOff setter
/// mutes it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour
{

    public static AudioController Instance { get; private set; }

    private bool _SoundOff;

    public bool SoundOff
    {
        get
        {
            return _SoundOff;
        }
        set
        {
            _SoundOff = value;
            // Silences all audio globally through the listener, not only the sources this class
            // owns.
            AudioListener.volume = _SoundOff ? 0 : 1;
            if (audio)
            {
                audio.mute = _SoundOff;
            }
        }
    }



    //背景声音
    public AudioSource BackgroundAS;
    //玩家声音
    public AudioSource PlayerAS;
    //UI声音
    public AudioSource UIAudio;
    //道具
    public AudioSource PropertyAS;
    /// <summary>
    /// 声音替换
    /// </summary>
    //技能ID
    public int ReplaceRoleID;
    /// <summary>
    /// Holder object for PropertyAS, created once by SetAudioSource and kept across scene loads.
    /// </summary>
    GameObject ProAs;
   /// <summary>
   /// 鼠标点击音效
   /// </summary>
    GameObject MouseAs;
    /// <summary>
    /// Lazily created by SetMouseAudioSource. Stop stops it when called with any value other than 1
    /// to 5.
    /// </summary>
    AudioSource MouseAS;
    /// <summary>
    /// Key is the sound ID name followed by the role number. For example, an ID named A with role 3
    /// is stored as "A3", and with role -1 as "A-1".
    /// </summary>
    Dictionary<string, AudioClip> _audioDict = new Dictionary<string, AudioClip>();
    List<SoundData> sounds = new List<SoundData>();
    //游戏音频组
    public List<AudioSource> GameAudio = new List<AudioSource>();
    //对象池
    public Queue<AudioSource> ASPools = new Queue<AudioSource>();

    /// <summary>
    /// Overwrites any BackgroundAS assigned in the inspector with this object's own source.
    /// </summary>
    private void Start()
    {
        Instance = this;
        BackgroundAS = audio;

        // The UI source is looked up by object name. If no such camera exists, UIAudio stays unset
        // and UI plays return early.
        GameObject Uicamera = GameObject.Find("2DUICamera");
        if (Uicamera != null)
        {
            if (Uicamera.GetComponent<AudioSource>() != null)
            {
                UIAudio = Uicamera.GetComponent<AudioSource>();
            }
            else
            {
                UIAudio = Uicamera.AddComponent<AudioSource>();
            }
           
        }

        //载入对应资源文件
        sounds = DataFileManager.Instance.GetData<SoundData>("SoundList");
        // Each load completes through a callback, so clips can arrive after Start has returned.
        foreach (SoundData d in sounds)
        {
            OnLoadAudio(d.SoundID, d.RoleID, d.ResName);
        }

    }

    private void OnLoadAudio(SoundID id, int role, string name)
    {
        AudioAssetManager.Instance.GetAsset(name, (obj) =>
        {
            _audioDict[(id.ToString() + role)] = obj as AudioClip;
        }, false
        );

    }
    public bool IsPlayBackAudio = true;
    public bool IsPlayPlayerAudio = true;
    /// <summary>
    /// 播放音频【常用】控制背景音与UI和游戏音的播放{id音频ID‘roleID角色ID‘loop音频循环播放’AudioType指定播放器共6组}
    /// </summary>
    public void Play(SoundID id, int roleID, bool loop = false, int AudioType = 1)
    {
        AudioSource _audioAS = BackgroundAS;

        if (id.ToString().Contains("Background") || AudioType == 1)
        {
            _audioAS = BackgroundAS;
        }
        else if (id.ToString().Contains("UI_") || AudioType == 2)
        {
            _audioAS = UIAudio;
        }
        else if (AudioType == 3)
        {
            _audioAS = PropertyAS;
        }
        else if (AudioType == 4)
        {
            _audioAS = PlayerAS;
        }
        else if (AudioType == 5)
        {
            _audioAS = GetAudioSource();
        }
        else if (AudioType == 6)
        {
            _audioAS =SetMouseAudioSource();
        }
       
        //***********这里玩家技能替换**********************
        if (ReplaceRoleID != 0 && roleID != -1)
        {
            roleID = ReplaceRoleID;
        }
        if (_audioAS == BackgroundAS)
        {
            if (IsPlayBackAudio)
            {

                if (SoundOff || _audioAS == null || !_audioDict.ContainsKey((id.ToString() + roleID)))
                {
                    return;
                }

                _audioAS.clip = _audioDict[(id.ToString() + roleID)];
                _audioAS.loop = loop;
                // On the background source, the clip is only started when nothing is playing.
                if (_audioAS.clip != null
                 && !_audioAS.isPlaying)
                {
                    _audioAS.Play();


                }
            }
        }
        else if (IsPlayPlayerAudio)
        {
            if (SoundOff || _audioAS == null || !_audioDict.ContainsKey((id.ToString() + roleID)))
            {
                return;
            }

            _audioAS.clip = _audioDict[(id.ToString() + roleID)];
            _audioAS.loop = loop;
            // Stopping first makes a repeated sound restart from its beginning on non-background
            // sources.
            _audioAS.Stop();
            if (_audioAS.clip != null
             && !_audioAS.isPlaying)
            {
                _audioAS.Play();


            }


        }

    }
    /// <summary>
    /// 重载
    /// </summary>
    public void Play(SoundID id, bool loop = false, int AudioType = 1)
    {
        // Role -1 selects the clips registered without a role, and ReplaceRoleID never overrides
        // it.
        Play(id, -1, loop, AudioType);
    }

    /// <summary>
    /// 播背景音（不常用）
    /// </summary>
    public void PlayBackground(AudioClip ac)
    {
        if (IsPlayBackAudio)
        {
            // Skips the restart when the same clip is already playing, so repeated calls do not
            // cut the music. Unlike Play, this path ignores SoundOff.
            if (BackgroundAS.clip
            && BackgroundAS.clip.Equals(ac) && BackgroundAS.isPlaying)
            {
                return;
            }

            BackgroundAS.clip = ac;
            BackgroundAS.loop = true;
            BackgroundAS.Play();
        }
      

    }
    /// <summary>
    /// 停止播放（常用）stoppaudio【1停止背景音‘2停止UI音频‘3停止道具音频‘4停止玩家音频‘5不处理‘其他值停止UI、道具、玩家与鼠标音频】
    /// </summary>
    public void Stop(int stoppaudio = 1)
    {


        // This early return applies to every channel, so nothing is stopped while SoundOff is set.
        // Pooled sources are never stopped here.
        if (SoundOff || BackgroundAS == null)
        {
            return;
        }
        if (stoppaudio == 1)
        {

            BackgroundAS.Stop();

        }
        else if (stoppaudio == 2)
        {

            if (UIAudio != null)
            {
                UIAudio.Stop();
            }


        }
        else if (stoppaudio == 3)
        {
            if (PropertyAS != null)
            {
                PropertyAS.Stop();
            }

        }
        else if (stoppaudio == 4)
        {
            if (PlayerAS != null)
            {
                PlayerAS.Stop();
            }

        }
        else if (stoppaudio == 5)
        {
        }
        else
        {

            if (UIAudio != null)
            {
                UIAudio.Stop();
            }
            if (PropertyAS != null)
            {
                PropertyAS.Stop();
            }
            if (PlayerAS != null)
            {
                PlayerAS.Stop();
            }
            if (MouseAS != null)
            {
                MouseAS.Stop();
            }
        }



    }
    /// <summary>
    /// 获取鼠标音频
    /// </summary>
    AudioSource SetMouseAudioSource()
    {

        if (MouseAs == null)
        {
            MouseAs = new GameObject("MouseAs");
            MouseAS = MouseAs.AddComponent<AudioSource>();
        }
        return MouseAS;
    }
    /// <summary>
    /// 游戏开始设置游戏特殊声加载（不播）
    /// </summary>
    /// <param name="playerObj"></param>
    public void SetAudioSource(GameObject playerObj)
    {
        if (!BackgroundAS)
        {
            BackgroundAS = audio;
        }
        //获取玩家音频
        PlayerAS = playerObj.AddComponent<AudioSource>();
        //获取道具音频
        if (ProAs == null)
        {
            ProAs = new GameObject("ProPertyAs");
            PropertyAS = ProAs.AddComponent<AudioSource>();
            DontDestroyOnLoad(ProAs);
        }

        //创建对象池
        if (ASPools.Count == 0)
        {
            // Pooled sources start inactive and silent. GetAudioSource activates them on demand.
            for (int i = 0; i < 6; i++)
            {
                GameObject go = new GameObject("AS");
                DontDestroyOnLoad(go);
                AudioSource source = go.AddComponent<AudioSource>();
                source.playOnAwake = false;
                source.gameObject.SetActive(false);
                ASPools.Enqueue(source);

            }

        }



    }
    /// <summary>
    /// 设置背景音大小
    /// </summary>
    public void SetBGAudiaoVolume(float vol)
    {
        if (BackgroundAS != null)
        {
            BackgroundAS.volume = vol;
        }
    }
    /// <summary>
    /// 从队列里获取AudioSource
    /// </summary>
    public AudioSource GetAudioSource()
    {
        // Returns null when all six pooled sources are in use, or when SetAudioSource has not run
        // yet.
        if (ASPools.Count > 0)
        {
            AudioSource am = ASPools.Dequeue();

            // Scheduling the return at checkout means the caller must start playback within 0.2
            // seconds, or the source goes back to the queue.
            RecyclePool(am);
            return am;

        }

        return null;
    }
    /// <summary>
    /// Polls every 0.2 seconds through the shared timer. While the source plays, it reschedules
    /// itself. Once playback ends, it deactivates the source and requeues it.
    /// </summary>
    void RecyclePool(AudioSource am)
    {

        am.gameObject.SetActive(true);
        CustomerUpdateMono.Instance.SetTimer(0.2f, () =>
        {
            if (am.isPlaying)
            {
                RecyclePool(am);
                return;
            }
            am.gameObject.SetActive(false);
            ASPools.Enqueue(am);

        });

    }
    /// <summary>
    /// 判断当前背景音是否正在播
    /// </summary>
    public bool AudioIsPlay()
    {

        // Reads this object's own source, which is the background source unless SetAudioSource or
        // an assignment replaced it.
        return audio.isPlaying;
    }
    /// <summary>
    /// 判断当前UI音是否正在播放
    /// </summary>
    public bool UIAudioIsPlay()
    {

        return UIAudio.audio.isPlaying;
    }
   
}
