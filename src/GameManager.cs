/*
 * Connects the player's weapons and touch input in a level. Awake finds the spawn pool, the look
 * pad, the player and the walk joystick by object name, then hooks the look pad's pointer and move
 * callbacks. Bullets and weapon pickups are taken from the SpawnPool and returned to it. A pickup
 * event from the event manager adds the weapon to the player by its index in WeaponManager, equips
 * it by name, and returns the pickup to the pool. Lifting, leaving or dragging on the look pad
 * clears the press and fire flags.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using ParagonAI;
using PathologicalGames;

/// <summary>
/// 负责游戏内武器逻辑处理以及摇杆控制
/// </summary>
    public class GameManager : MonoBehaviour, EventListener
    {

        /// <summary>
        /// Set in Awake; GameController-side code and bullets reach the pool and player through it.
        /// </summary>
        public static GameManager Instance;
        private SpawnPool _spawnPool;
        [HideInInspector]
        public ETCTouchPad _etcTouchPad;      //视角摇杆
        [HideInInspector]
        public vp_FPInputMobile _vp_player;//手机参数
        [HideInInspector]
        public ETCJoystick _joystick;//角色移动摇杆　
        public vp_WeaponHandler _weaponHandle;

        vp_PlayerInventory _vpPlayerInv;
        //攻击
        bool _isPointDown, _isCanFire;
        //弓箭发射时间间隔
        float _weaponFireSleep, _realFireSleep;


        public bool isShowWeaponChoosePlane;
        public WeaponChooseInGame weaponChooseInGame;
        public ShopPlane _shopPlane;
        public GameObject m79FirePosition;

        public int killEnemyNum = 0;
        public int headShotNum = 0;
        public vp_ItemType type;

        private void Awake()
        {
            Instance = this;
            // Each lookup is by exact name. A missing object makes GetComponent throw on the null
            // result, so Awake stops before the callbacks are wired.
            _spawnPool = GameObject.Find("SpawnPool").GetComponent<SpawnPool>();
            _etcTouchPad = GameObject.Find("LookPad").GetComponent<ETCTouchPad>();
            _vp_player = GameObject.Find("Player").GetComponent<vp_FPInputMobile>();
            _weaponHandle = _vp_player.gameObject.GetComponent<vp_WeaponHandler>();
            _joystick = GameObject.Find("WalkController").GetComponent<ETCJoystick>();
            _vpPlayerInv = _weaponHandle.gameObject.GetComponent<vp_PlayerInventory>();

            _etcTouchPad.OnPointerDownCallBack += OnTouchStart;
            _etcTouchPad.OnPointerUpCallBack += OnTouchEnd;
            // Leaving the pad is handled like lifting the finger, so the fire flags cannot stay
            // set after the touch slides off.
            _etcTouchPad.OnPointerExitCallBack += OnTouchEnd;
            _etcTouchPad.onMoveStart.AddListener(OnMoveStart);
            _etcTouchPad.onMove.AddListener(OnMove);
            _etcTouchPad.onMoveEnd.AddListener(OnMoveEnd);
        }

        void Start()
        {
            Debug.LogWarning("ETCInput :  LookPad  exist");
            // Both controls are set to keep tracking a touch that swipes past their bounds.
            ETCInput.SetControlSwipeOut("LookPad", true);
            ETCInput.SetControlSwipeOut("Attack", true);

            AudioManager.instance.StopPlayGameingMusic();
        }

        private void OnEnable()
        {
            weaponChooseInGame.gameObject.SetActive(false);
           AudioManager.instance.StopPlayGameingMusic();

            RegisterEvent();
        }

        private void OnDisable()
        {
            // Resets the shared end flag so the next round starts with it cleared.
            GameConst.GetInstance().isGameEnd = false;
            UnRegisterEvent();
        }


        public void  OnClickBuyBtn()
        {
            // Setting the time scale to zero stops scaled time while the shop panel is open.
            Time.timeScale = 0;
            _shopPlane.gameObject.SetActive(true);
        }

        public void RegisterEvent()
        {
            //拾起武器的事件
            EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<GameObject, string, int>("ON_PICK_UP_WEAPON_ITEM", PickUpWeapon);
        }

        public void UnRegisterEvent()
        {
            EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<GameObject, string, int>("ON_PICK_UP_WEAPON_ITEM", PickUpWeapon);

        }
        
       // 显示武器选择池
        public void ShowWeaponChooseInGame(bool isShow)
        {
            isShowWeaponChoosePlane = isShow;
            // The ad call runs on every call, whether the panel is being shown or hidden.
            weaponChooseInGame.gameObject.SetActive(isShow);
            weaponChooseInGame.UpdateWeaponListInfos();
            SingleData<UnityCallSDK>.Instance.OpenSelectWeaponeAD();
        }
         /// <summary>
         /// 召唤子弹
         /// </summary>
         /// <param name="bullet"></param>
         /// <param name="position"></param>
         /// <param name="rotation"></param>
         /// <param name="damage"></param>
         /// <returns></returns>
        public GameObject CreateShootBullet(Transform bullet, Vector3 position, Quaternion rotation,float damage)
        {
            // The instance comes from the pool and may have been used before, so position,
            // rotation and bullet state are all set here.
            GameObject fireBullet = SpawnPool_Spawn(bullet);
            fireBullet.transform.position = position;
            fireBullet.transform.rotation = rotation;

            //子弹生成时调用
            AS_Bullet asb = fireBullet.GetComponent<AS_Bullet>();
            if (asb != null)
            {
                // Clear runs before AS_Awake so that a reused bullet starts from reset state
                // before it takes the new damage.
                asb.Clear();
                asb.AS_Awake(damage);
                asb.SetSource(bullet);
                // When an M79 fire point is set, it is recorded as the origin instead of the spawn
                // position.
                asb.firePosition = m79FirePosition == null ? position : m79FirePosition.transform.position;
                asb.AS_Start();
            }

            //发射榴弹
            vp_Grenade vpg = fireBullet.GetComponent<vp_Grenade>();
            if(vpg!=null)
            {
                // Each grenade fired lowers the stored grenade count by one.
                int SurplusGrenadeNum = ArchiveData.GetInstance().GetGrenadeNum();
                SurplusGrenadeNum = SurplusGrenadeNum - 1;
                ArchiveData.GetInstance().SetGrenadeNum(SurplusGrenadeNum);
                vpg.AddFoeceToGrenade();
                _vp_player.FPPlayer.Attack.Stop(2);
            }

            return fireBullet;
        }

         /// <summary>
         /// 添加信息
         /// </summary>
         /// <param name="wi"></param>
         /// <param name="num"></param>
        public void AddWeaponUnits(WeaponItem wi, int num)
        {
            // The weapon's bullet type is cast to vp_UnitType before the units are given to the
            // player's inventory.
            bool canAdd = _vp_player.GetComponent<vp_PlayerInventory>().TryGiveUnits(wi._bulletType as vp_UnitType, num);
        }

        public GameObject SpawnPool_Spawn(Transform obj)
        {
           return _spawnPool.Spawn(obj).gameObject;
        }

        public void SpawnPool_DesSPawn(Transform tran)
        {
            _spawnPool.Despawn(tran);
        }
        /// <summary>
        /// 召唤武器
        /// </summary>
        /// <param name="vc"></param>
        /// <param name="weaponName"></param>
        public void CreatePickUpWeaponItem(Vector3 vc, string weaponName)
        {
            //无人时不生成
            if (GameController.instance && GameController.instance.GetLivePeople() < 1)
            {
                return;
            }
            // Reaching here means there is no GameController or enemies remain. GetLivePeople
            // includes unspawned enemies, so drops continue until the last kill.
            GameObject obj = SpawnPool_Spawn(ResourceManager.GetInstance().GetPickUpWeaponItem(weaponName).transform);
            obj.transform.localScale = Vector3.one;
            // Raised 0.7 units above the given point, with scale and rotation reset because a
            // pooled instance keeps its previous transform.
            obj.transform.position = vc + new Vector3(0, 0.7f, 0); ;
            obj.transform.rotation = Quaternion.identity;

        }

        /// <summary>
        /// 捡到武器
        /// </summary>
        private void PickUpWeapon(GameObject obj, string weaponName, int weaponIndex)
        {
            Debug.Log("PickUpWeapon weaponName = " + weaponName);
            // The index must be inside the WeaponManager list; otherwise no weapon is given.
            if (WeaponManager.Instance && WeaponManager.Instance.weapons.Count > weaponIndex)
            {
                _weaponHandle.m_PlayerHandle.AddItem.Try(new object[] { WeaponManager.Instance.weapons[weaponIndex].type, 1 });
                _weaponHandle.m_PlayerHandle.SetWeaponByName.Try(weaponName);
            }
            // The pickup goes back to the pool whether or not a weapon was added.
            SpawnPool_DesSPawn(obj.transform);
        }

        public void OnDestroy()
        {
        }

        public void OnTouchStart(PointerEventData eventData)
        {
        }

        public void OnTouchEnd(PointerEventData eventData)
        {
            _isPointDown = false;
            _isCanFire = false;
        }

       
        public void OnMoveStart()
        {
        }

        public void OnMove(Vector2 ve)
        {
            // Dragging the look pad clears the fire flags, as lifting the finger does.
            _isPointDown = false;
            _isCanFire = false;
        }
        public void OnMoveEnd()
        {
        }

        private void Update()
        {
           
        }
    }
