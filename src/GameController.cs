/*
 * Runs one round of a level. Start reads the map level from GameConst, works out how many enemies
 * to field and how much health each gets, and schedules the first wave two seconds later. Enemies
 * are spawned in small batches at spawn points. Each EnemyDeath global event counts a kill, tops
 * the field back up, and can open the supply panel at the halfway kill. While the status is
 * INGAME, Update checks for a win (every enemy spawned and killed) or a loss (player dead or clock
 * at zero). Either outcome starts the OnFinishStep coroutine, which saves level progress, computes
 * the reward and fills the finish panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ParagonAI;

    /// <summary>
    /// 游戏控制类，处理游戏核心逻辑
    /// </summary>
    public class GameController : MonoBehaviour , EventListener
    {
        /// <summary>
        /// Set in Awake, so other scripts such as GameManager reach the running round through this
        /// static.
        /// </summary>
        public static GameController instance;
        public vp_PlayerEventHandler m_Player;
        /// <summary>
        /// Enemy prefabs loaded in Awake; SpawnEnemy draws one at random for each enemy it places.
        /// </summary>
        private GameObject[] enemiesObjects;
        public List<Transform> enemiesSpwanPosition;
        /// <summary>
        /// totalGameTime is the round length in seconds, counted down by GameTimeCounter;
        /// enemiesCount is overwritten in Start with the total derived for the level.
        /// </summary>
        public int totalGameTime = 90,enemiesCount;
        public RectTransform rt_Pause, rt_Finish, rt_Controllers,buji,zhanqianzhunbei;
        public AudioClip ac_Start, ac_Success, ac_Failed;
        public AudioSource audioSource;
        /// <summary>
        /// Multiplied by the kill count in OnFinishStep, e.g. 8 kills at the default 300 give 2400.
        /// </summary>
        public int rewardPerEnemy = 300;
        public enum GameStatu
        {
            NONE,
            PENDING,
            INGAME,
            FAILD,
            SUCCESS,
            PAUSED,
            INIT,
        }

        /// <summary>
        /// Whole seconds left; GetTimeLeft never reports a value below zero.
        /// </summary>
        protected int timeLeft;
        protected GameStatu curStatu;
        /// <summary>
        /// 当前游戏关卡
        /// </summary>
        protected int level;
        /// <summary>
        /// Kills so far; CheckGameStatu compares it with enemyGenerated to detect a win.
        /// </summary>
        protected int enemyDeathCounter;
        protected int enemyGenerated;
        /// <summary>
        /// How many enemies each spawn point has received. Start builds it with one zero entry per
        /// point and SpawnEnemy adds one per enemy placed. Because entries are added with Add, the
        /// spawn list must not hold the same transform twice.
        /// </summary>
        protected Dictionary<Transform, int> unusedT;
        /// <summary>
        /// Stays 0 until OnFinishStep sets it, so leaving the scene before the round ends passes
        /// zero to UseMoney in OnDisable.
        /// </summary>
        protected int reward;
        protected float enemyHealth = 10f;
        /// <summary>
        /// Total enemies placed so far; no more spawns happen once it reaches enemiesCount.
        /// </summary>
        private int alreadySpawnEnemyCount;
        /// <summary>
        /// Target number of enemies alive at once; Start lowers it to 2 below level 10.
        /// </summary>
        private int eachPerEnemy = 3;
        private int livePeople;
        /// <summary>
        /// Fractional seconds gathered toward the next one-second tick of timeLeft.
        /// </summary>
        private float gameTimeTicket;

        public void Awake()
        {
            instance = this;
            // The prefabs are loaded here so Start can check that the array is not empty.
            enemiesObjects = ResourceManager.GetInstance().GetEnemyObjects();
            ChangeSkyBox();
        }

        /// <summary>
        /// 游戏进入时初始化
        /// </summary>
        public void OnEnable()
        {
            // Each registration here is removed under the same name in OnDisable. The volume and
            // sensitivity calls below apply the stored settings before play starts.
            vp_GlobalEvent<Transform>.Register("EnemyDeath", OnEnemyDeath);
            vp_GlobalEventReturn<string>.Register("GetEnemyInfo", GetEnemyInfo);
            vp_GlobalEventReturn<int>.Register("GetCurrentLevel", GetCurrentLevel);
            vp_GlobalEventReturn<int>.Register("GetTimeLeft", GetTimeLeft);
            LeanTween.addListener((int)GameConst.EventType.PAUSED, OnGamePause);
            LeanTween.addListener((int)GameConst.EventType.DOUBLECLICK, OnDoubleClick);
            AudioSourcesVolume();
            RegisterEvent();
            TriggerNeedEvents();
        }

        /// <summary>
        /// 游戏退出时反初始化
        /// </summary>
        public void OnDisable()
        {
            vp_GlobalEvent<Transform>.Unregister("EnemyDeath", OnEnemyDeath);
            vp_GlobalEventReturn<string>.Unregister("GetEnemyInfo", GetEnemyInfo);
            vp_GlobalEventReturn<int>.Unregister("GetCurrentLevel", GetCurrentLevel);
            vp_GlobalEventReturn<int>.Unregister("GetTimeLeft", GetTimeLeft);
            LeanTween.removeListener((int)GameConst.EventType.PAUSED, OnGamePause);
            LeanTween.removeListener((int)GameConst.EventType.DOUBLECLICK, OnDoubleClick);

            // Clears the pause flag so a round left from the pause panel does not carry it over.
            vp_TimeUtility.Paused = false;
            // Passes the negated round reward to UseMoney. The reward is zero unless OnFinishStep
            // already ran, and it is doubled if OnVedioComplete reported a finished video.
            ArchiveData.GetInstance().UseMoney(-reward);
            UnRegisterEvent();
        }

         public void RegisterEvent()
        {
            //声音控制事件监听
            EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("ON_VOLUME_CHANGED", AudioSourcesVolume);
        }

        public void TriggerNeedEvents()
        {
            // Fires the sensitivity event with the stored value, as if the setting had just
            // changed, so listeners apply it without the player touching the control.
            EventDispatcher.GetInstance().
                GetEventManagerInstance.TriggerEvent<float>("ON_SENSITIVITY_VALUE_CHANGED_EVENT", ArchiveData.GetInstance().GetSensivityValue());
            
        }

        /// <summary>
        /// 设置BGM 及音效的音量
        /// </summary>
        private void AudioSourcesVolume()
        {
            // Runs again on every ON_VOLUME_CHANGED event, so the round's source follows the
            // global volume.
            float BGMVolume = AudioManager.instance.GetSourcesVolume();
            audioSource.volume = BGMVolume;
        }

        /// <summary>
        /// 释放事件监听
        /// </summary>
        public void UnRegisterEvent()
        {
            EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("ON_VOLUME_CHANGED", AudioSourcesVolume);
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        private void Start()
        {        
            // Fallback lookups for when the inspector fields were left empty.
            if(m_Player == null)
            {
                m_Player = GameObject.FindGameObjectWithTag("Player").GetComponent<vp_PlayerEventHandler>();
            }
            if(!audioSource)
            {
                audioSource = GetComponent<AudioSource>();
            }
            if (enemiesObjects.Length == 0)
            {
                Debug.LogError("Dont have Emeny object to spwan!");
            }
            // With no points set in the inspector, every object tagged "spwan" becomes a spawn
            // point.
            if (enemiesSpwanPosition.Count == 0)
            {
                GameObject[] spwans = GameObject.FindGameObjectsWithTag("spwan");
                for (int i = 0; i < spwans.Length; i++)
                {
                    enemiesSpwanPosition.Add(spwans[i].transform);
                }
            }
            unusedT = new Dictionary<Transform, int>();
            foreach (Transform t in enemiesSpwanPosition)
            {
                unusedT.Add(t, 0);
            }

            SetGameStatu(GameStatu.INIT);
            enemyDeathCounter = enemyGenerated = 0;
            level = GameConst.GetInstance().currentMapLevel ;
            // The pre-battle panel opens on every map except "ChooseMapBtn1"; on that map it opens
            // only from level 2.
            if(GameConst.GetInstance().currentMapName != "ChooseMapBtn1")
            {
                ZQZB();
            }
            else if(level>=2)
            {
                ZQZB();
            }
            

            LoadingOnces.Instance.currentLevel = level;
            Debug.Log(LoadingOnces.Instance.currentLevel);
            int startCount = GameConst.GetInstance().enemyStartCount;
            int maxCount = GameConst.GetInstance().enemyMaxCount;
            // With startCount 5, level 1 gives 5 and level 3 gives 5 + 2 + 1 = 8. The result is
            // then capped at enemyMaxCount.
            enemiesCount = (level != 1) ? (startCount + (level - 1) + 1) : startCount;
            if (enemiesCount > maxCount)
            {
                enemiesCount = maxCount;
            }
            // Integer division splits the level into tens and units. Level 13 gives 8*1 + 3*2 =
            // 14, level 9 gives 18, and level 10 gives 8.
            enemyHealth = 8*(level/10) + level%10*2;

            timeLeft = totalGameTime;
            SetGameStatu(GameStatu.INGAME);
            if (audioSource && ac_Start)
            {
                audioSource.PlayOneShot(ac_Start);
            }
            // Below level 10 the total is also capped at 8 and only two enemies are kept alive at
            // once, even if enemyMaxCount is higher.
            if(level <10)
            {
                eachPerEnemy = 2;
                enemiesCount = (enemiesCount <= 8 ? enemiesCount : 8);
            }
            // Only the first wave is timed; later spawns come from OnEnemyDeath.
            StartCoroutine(DelayTimeCallBack(2f, SpawnEnemy));
        }

        private void Update()
        {
            // Pause, success and failure all leave INGAME, which stops both the win/loss check and
            // the clock.
            if (curStatu == GameStatu.INGAME)
            {
                CheckGameStatu();
                GameTimeCounter();
            }
        }

        private void ChangeSkyBox()
        {
            List<Material> skyBox = ResourceManager.GetInstance().SkyBoxList;
            if (skyBox.Count > 0)
            {

                // The integer overload of Random.Range excludes its upper bound, so any entry can
                // be chosen.
                RenderSettings.skybox = skyBox[UnityEngine.Random.Range(0, skyBox.Count)];
            }
        }
        /// <summary>
        /// 双倍领取
        /// </summary>
        /// <param name="evt"></param>
        protected void OnDoubleClick(LTEvent evt)
        {
        }

        /// <summary>
        /// 视频广告获取回调
        /// </summary>
        /// <param name="complete"></param>
        protected void OnVedioComplete(bool complete)
        {
            // Doubles the reward that OnFinishStep already computed and tells the finish panel to
            // show the doubled amount. When called before that, it doubles zero.
            if (complete == true)
            {
                 ArchiveData.GetInstance().SetPlayerTryWeaponName("Coin");

                reward *= 2;
                if((bool)rt_Finish){
                    rt_Finish.GetComponent<UIFinish>().isDoubleReward = true;
                    rt_Finish.GetComponent<UIFinish>().SetReward(reward);
                }                 
            }
        }
        /// <summary>
        /// 获取实时敌人信息
        /// </summary>
        /// <returns></returns>
        private string GetEnemyInfo()
        {
            // With 8 enemies and 3 kills this returns "5/8". The remaining count includes enemies
            // not yet spawned.
            return (enemiesCount - enemyDeathCounter) + "/" + enemiesCount;
        }

        public int GetLivePeople()
        {
            // Counts enemies still to be killed, including unspawned ones, not the livePeople
            // field. GameManager uses it to stop weapon drops.
            return enemiesCount - enemyDeathCounter;
        }


        /// <summary>
        /// 接收敌人发送的死亡通知
        /// </summary>
        /// <param name="t"></param>
        private void OnEnemyDeath(Transform t)
        {
            enemyDeathCounter++;
            LivePeople --;
            Debug.Log("this.enemiesCount/2 = " + this.enemiesCount / 2);
            // Refills the field when fewer than the target are alive and spawns remain. For
            // example, with a target of 2, one death leaves 1 alive and SpawnEnemy adds one.
            if (LivePeople < eachPerEnemy && alreadySpawnEnemyCount < enemiesCount)
            {
                SpawnEnemy();
            }
            vp_GlobalEvent<int>.Send("UpdateEnemyRemain", (enemiesCount - enemyDeathCounter));
            Debug.Log("GameConst.GetInstance().currentMapName = " + GameConst.GetInstance().currentMapName);
            if (GameConst.GetInstance().currentMapName != "ChooseMapBtn1")
            {
                // Integer half of the total: with 8 enemies the supply panel opens on the 4th
                // kill, with 7 on the 3rd. Equality makes it fire once per round.
                if (enemyDeathCounter == enemiesCount / 2)
                {
                    Buji();
                }
            }
            else
            {
                // On "ChooseMapBtn1" the supply panel also needs level 3 or higher.
                if (enemyDeathCounter == enemiesCount / 2 && level >=3)
                {
                    Buji();
                }
            }
        }

        private void ZQZB()
        {
            // The panel object is activated before OpenClose runs on its component.
            vp_Utility.Activate(zhanqianzhunbei.gameObject, true);
            zhanqianzhunbei.GetComponent<ZhanQianZhunBei>().OpenClose();
        }

        private void Buji()
        {
            vp_Utility.Activate(buji.gameObject, true);
            buji.GetComponent<BujiPanel>().OpenClose();
        }


        /// <summary>
        /// 游戏暂停通知回调
        /// </summary>
        /// <param name="obj"></param>
        private void OnGamePause(LTEvent obj)
        {
            // The same PAUSED event both pauses and resumes, and the panel follows the flag. Only a
            // running game becomes PAUSED and back, so a won or lost game stays finished.
            vp_TimeUtility.Paused = !vp_TimeUtility.Paused;
            vp_Utility.Activate(rt_Pause.gameObject, vp_TimeUtility.Paused);
            if (vp_TimeUtility.Paused)
            {
                if (curStatu == GameStatu.INGAME)
                    SetGameStatu(GameStatu.PAUSED);
            }
            else if (curStatu == GameStatu.PAUSED)
            {
                SetGameStatu(GameStatu.INGAME);
            }
        }

        /// <summary>
        /// 获取当前关卡
        /// </summary>
        /// <returns></returns>
        public int GetCurrentLevel()
        {
            return level;
        }

        /// <summary>
        /// 获取剩余时间
        /// </summary>
        /// <returns></returns>
        public int GetTimeLeft()
        {
            // Clamps negative values to zero.
            return (timeLeft >= 0) ? timeLeft : 0;
        }

        /// <summary>
        /// 获取剩余敌人
        /// </summary>
        /// <returns></returns>
        private int GetRemainEnemy()
        {
            return enemiesCount - enemyDeathCounter;
        }

        /// <summary>
        /// 获取敌人总量
        /// </summary>
        /// <returns></returns>
        private int GetTotalEnemy()
        {
            return enemiesCount;
        }

        public int LivePeople { get => livePeople; set => livePeople = value; }

        /// <summary>
        /// 召唤敌人
        /// </summary>
        private void SpawnEnemy()
        {
            // A spawn point is chosen only while its use count is below this limit; the limit
            // rises each time a full lap finds none.
            int count = 1;
            int remainEnemyCount = enemiesCount - alreadySpawnEnemyCount;
            int enemyLiveCount =  eachPerEnemy - LivePeople;
            // With 8 total, 0 placed, 0 alive and target 2: 8/2 = 4 is at least 1, so 2 spawn.
            // With 7 placed and 0 alive: 1/2 = 0, so min(2, 1) = 1 spawns.
            int spawnEnemyCount = remainEnemyCount / eachPerEnemy  < 1 ? (remainEnemyCount  <= 0? 0 : ((enemyLiveCount < remainEnemyCount) ? enemyLiveCount : remainEnemyCount)) : enemyLiveCount;
            // The result goes negative when more enemies are alive than the target; it is clamped
            // to zero here.
            spawnEnemyCount = spawnEnemyCount <= 0 ? 0 : spawnEnemyCount;
            for (int i = 0; i < spawnEnemyCount; i++)
            {
                int spwanPositionIndex = UnityEngine.Random.Range(0, enemiesSpwanPosition.Count);
                Transform t = null;
                int retry = 0;
                // Walks forward from a random point and wraps around. With 3 points each used
                // once, the first lap fails, the limit becomes 2 on the third retry, and the next
                // point is taken.
                while (retry < 1000)
                {
                    if (unusedT[enemiesSpwanPosition[spwanPositionIndex]] < count)
                    {
                        t = enemiesSpwanPosition[spwanPositionIndex];
                        break;
                    }
                    retry++;
                    spwanPositionIndex++;
                    if (spwanPositionIndex >=enemiesSpwanPosition.Count)
                    {
                        spwanPositionIndex -= enemiesSpwanPosition.Count;
                    }
                    if(retry% enemiesSpwanPosition.Count == 0)
                    {
                        count++;
                    }
                }




                int index = UnityEngine.Random.Range(0, enemiesObjects.Length);
                GameObject obj = UnityEngine.Object.Instantiate<GameObject>(enemiesObjects[index]);
                // The agent is enabled only after the position is set, so it attaches to the
                // navmesh at the spawn point.
                obj.transform.position = t.position;
                UnityEngine.AI.NavMeshAgent nav = obj.GetComponent<UnityEngine.AI.NavMeshAgent>();
                nav.enabled = true;
                obj.GetComponent<Health>().SetHP(enemyHealth);
                // Half of the enemies are switched to wandering when idle.
                if(UnityEngine.Random.Range(0, 2) == 0)
                {
                    obj.SendMessage("SetIdleBehavioueType", ParagonAI.BaseScript.IdleBehaviour.Wander);//设置idle动作  
                }
                enemyGenerated++;
                unusedT[t] = unusedT[t] + 1;
            }
            // The counters are updated once after the loop, so OnEnemyDeath sees the new alive
            // total.
            LivePeople += spawnEnemyCount;
            alreadySpawnEnemyCount += spawnEnemyCount;
            
        }

        /// <summary>
        /// 游戏时间流逝
        /// </summary>
        private void GameTimeCounter()
        {
            if (timeLeft > 0)
            {
                // Adds at most one tick per frame. Subtracting 1 keeps the remainder, e.g. 1.3
                // leaves 0.3 toward the next second.
                gameTimeTicket += Time.deltaTime;
                if (gameTimeTicket >= 1)
                {
                    timeLeft--;
                    gameTimeTicket -= 1;
                }
            }
            else
            {
                print("Time OUT!");
                // Time out at zero counts as a loss even if enemies remain.
                SetGameStatu(GameStatu.FAILD);
                OnFinish(false);
            }
        }

        /// <summary>
        /// 检查游戏通关状况
        /// </summary>
        private void CheckGameStatu()
        {
            // Needs every enemy spawned and every spawned enemy dead, so a round cannot be won
            // before the last wave appears.
            if (enemyDeathCounter >= enemyGenerated && enemyGenerated >= enemiesCount)
            {
                print("Success!");
                SetGameStatu(GameStatu.SUCCESS);
                OnFinish(true);
                // PlayerPrefs.GetInt returns 0 for a missing key, so the first-win report is sent
                // once per install.
                if(PlayerPrefs.GetInt("Game_GameWin") == 0)
                {
                    UnityCallSDK.U3dCallSDKGameProgress("Game_GameWin", string.Empty, string.Empty,
                                                           string.Empty, string.Empty);
                    PlayerPrefs.SetInt("Game_GameWin", 1);
                }
                // Each win reports the map name followed by the saved level for that map.
                UnityCallSDK.U3dCallSDKGameProgress("Game_GameWinNum",
                                               GameConst.GetInstance().currentMapName +
                                               ArchiveData.GetInstance().GetMapLevel(
                                                   GameConst.GetInstance().currentMapName), string.Empty, string.Empty,
                                               string.Empty);
            }
            else if (m_Player.Dead.Active)
            {
                // A loss on player death; like the time-out, it leaves INGAME, so the finish runs
                // once.
                OnFinish(false);
                SetGameStatu(GameStatu.FAILD);
            }
        }

        private void GameEndAdsDeal()
        {
            // Counts finished rounds; RateUsDeal reads it right after.
            LoadingOnces.Instance.playTimes++;
        }

        private void RateUsDeal()
        {
            // The rating prompt shows on every fourth finished round (the 4th, 8th, and so on)
            // unless the player has rated five stars or rated badly.
            if (LoadingOnces.Instance.playTimes%4 == 0 &&
                ArchiveData.GetInstance().GetIsRateUsFiveStars() == 0 &&
                !LoadingOnces.Instance.isRatedUsBad)
            {
                StartCoroutine(ShowRateDelay(2f));
                
            }
            
        }

        IEnumerator ShowRateDelay(float time)
        {

            yield return new WaitForSeconds(time);

            AppAdvisory.VSRATE.RateUsManager.ShowRateUs(true);

        }

        /// <summary>
        /// 游戏结束
        /// </summary>
        /// <param name="success"></param>
        private void OnFinish(bool success)
        {
            StartCoroutine(OnFinishStep(success));
        }

        IEnumerator OnFinishStep(bool success)
        {
            // Steps are spaced 2 s, 2 s and 1 s apart using WaitForSeconds, which counts scaled
            // time.
            yield return new WaitForSeconds(2f);

            vp_GlobalEvent.Send("GameOver");
            vp_Utility.Activate(rt_Finish.gameObject, true);
            vp_Utility.Activate(rt_Pause.gameObject, false);
            vp_Utility.Activate(rt_Controllers.gameObject, false);
            string mapName = GameConst.GetInstance().currentMapName;
            if (success)
            {
                // This local shadows the level field, so the field keeps the level just played.
                // The next level is capped at GameConfig.eachMapLevelCount.
                int level = GameConst.GetInstance().currentMapLevel + 1;
                GameConst.GetInstance().currentMapLevel = (level <= GameConfig.eachMapLevelCount) ? level : GameConfig.eachMapLevelCount;
                // Saves only when the new level is higher, so replaying an earlier level never
                // lowers stored progress.
                if (GameConst.GetInstance().currentMapLevel > ArchiveData.GetInstance().GetMapLevel(GameConst.GetInstance().currentMapName))
                {
                    ArchiveData.GetInstance().SetMapLevel(GameConst.GetInstance().currentMapName, GameConst.GetInstance().currentMapLevel);
                }

                if (ac_Success && audioSource)
                {
                    audioSource.PlayOneShot(ac_Success);
                }
            }
            else if (ac_Failed && audioSource)
            {
                audioSource.PlayOneShot(ac_Failed);
            }
            // Kills are paid on failure as well as on success.
            reward = enemyDeathCounter * rewardPerEnemy;
            //ui成绩奖励部分
            rt_Finish.GetComponent<UIFinish>().SetReward(reward);


            GameEndAdsDeal();
            RateUsDeal();
            yield return new WaitForSeconds(2f);
            Debug.Log("time = " +Time.unscaledTime);
            // Passes elapsed seconds, e.g. 90 - 35 = 55 with 35 seconds left.
            rt_Finish.GetComponent<UIFinish>().SetGameEndValue(success , totalGameTime - timeLeft);

            yield return new WaitForSeconds(1f);

            Debug.Log("time = " + Time.unscaledTime);

            // Runs after both wins and losses.
            SingleData<UnityCallSDK>.Instance.GameSucces();

        }

        /// <summary>
        /// 设置游戏状态
        /// </summary>
        /// <param name="s"></param>
        private void SetGameStatu(GameStatu s)
        {
            // Assigns the status only when it differs from the current one.
            if (curStatu != s)
            {
                curStatu = s;
            }
        }

        /// <summary>
        /// 延时回调函数
        /// </summary>
        /// <param name="time"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        IEnumerator DelayTimeCallBack(float time,Action callBack)
        {
            // Used by Start to delay the first spawn by two seconds.
            yield return new WaitForSeconds(time);
            callBack.Invoke();
        }

    }
