/*
 * Drives the in-game weapon picker panel. UpdateWeaponListInfos reads WeaponManager's weapon list
 * and splits it into owned weapons (including grenades while any are in stock) and unowned
 * weapons. It sorts the unowned weapons by price, highest first, and hands one pooled item view
 * per weapon to either the owned grid or the locked grid. Awake must run before any refresh,
 * because it finds both grids and sets the static instance that item views use to close the panel.
 * Clicking the panel's own background hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;

public class WeaponChooseInGame : MonoBehaviour, IPointerDownHandler {
    public static WeaponChooseInGame instance;
    GridLayoutGroup _ownedWeaponContent;

    GridLayoutGroup _unownedWeaponContent;

    List<WeaponItem> _weaponList = new List<WeaponItem>();

    public WeaponChooseItemInGame _weaponItemPrefab;

    List<WeaponChooseItemInGame> _inGameWeaponItemList = new List<WeaponChooseItemInGame>();

    List<WeaponItem> _ownedWeaponItemList = new List<WeaponItem>();
    List<WeaponItem> _unOwnedWeaponItemList = new List<WeaponItem>();

    void Awake() {
        instance = this;
        _ownedWeaponContent = GameUtility.FindDeepChild<GridLayoutGroup>(gameObject, "GridLayOutGroup");
        _unownedWeaponContent = GameUtility.FindDeepChild<GridLayoutGroup>(gameObject, "GridLayOutGroup_Unowned");
    }

    public void UpdateWeaponListInfos() {
        _weaponList = WeaponManager.Instance.weapons;
        _ownedWeaponItemList.Clear();
        _unOwnedWeaponItemList.Clear();

        foreach (var item in _weaponList) {
            // A grenade counts as owned whenever the archive holds at least one grenade, even if
            // its owned flag is false.
            if (item.owned || (item.isGrenade && ArchiveData.GetInstance().GetGrenadeNum() > 0)) {
                _ownedWeaponItemList.Add(item);
            }
            else {
                _unOwnedWeaponItemList.Add(item);
            }
        }

        //从大到小排序
        if (_unOwnedWeaponItemList.Count > 0) {
            // For example, prices 300, 100 and 200 come out as 300, 200, 100.
            _unOwnedWeaponItemList.Sort((w1, w2) => {
                return w2.price.CompareTo(w1.price);
            });
        }

        // The pool is built on the first refresh; later refreshes reuse and re-parent the same
        // views.
        if (_inGameWeaponItemList.Count < 1) {
            CreateWeaponChooseItemInGame();
        }

        // One index runs across both loops, so slots are used in order. With 10 weapons and 3
        // owned, slots 0–2 go to owned weapons and slots 3–9 go to unowned ones. This matches the
        // pool size of one slot per weapon.
        int index = 0;
        foreach (var item in _ownedWeaponItemList) {
            _inGameWeaponItemList[index].gameObject.SetActive(true);
            // Re-parenting is needed because a slot can move between grids when ownership changes
            // between refreshes.
            _inGameWeaponItemList[index].transform.SetParent(_ownedWeaponContent.transform);
            _inGameWeaponItemList[index].InitInfo(item);
            index++;
        }

        foreach (var item in _unOwnedWeaponItemList) {
            // Only these names, plus the one saved under "UnlockWeapon", are shown in the locked
            // grid. Index still advances for the others, whose slots are hidden.
            if (item.name == "M249_d1" || item.name == "RPG" || item.name == "M16" || item.name == "AK-47" || item.name == "M79" || item.name == "AUG_d1" || item.name == "Shotgun" || item.name == PlayerPrefs.GetString("UnlockWeapon")) {
                _inGameWeaponItemList[index].gameObject.SetActive(true);
                _inGameWeaponItemList[index].transform.SetParent(_unownedWeaponContent.transform);
                _inGameWeaponItemList[index].InitInfo(item);
            }
            else {
                _inGameWeaponItemList[index].gameObject.SetActive(false);
            }

            index++;
        }
    }

    void CreateWeaponChooseItemInGame() {
        if (_weaponItemPrefab == null) {
            return;
        }
        int listWeaponLength = _weaponList.Count;
        int prefabItemLength = _inGameWeaponItemList.Count;

        // With an empty pool this creates exactly one view per weapon.
        for (int i = 0; i < listWeaponLength - prefabItemLength; i++) {
            WeaponChooseItemInGame item = Instantiate(_weaponItemPrefab);
            item.transform.SetParent(_ownedWeaponContent.transform);
            // After parenting, the local transform is reset so the layout group alone decides
            // placement.
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.transform.localEulerAngles = Vector3.zero;
            _inGameWeaponItemList.Add(item);
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        // Comparing names means clicks that land on child views, such as the item slots, do not
        // close the panel.
        if (eventData.pointerCurrentRaycast.gameObject.name == gameObject.name) {
            HideChoosePlane();
        }
    }

    public void HideChoosePlane() {
        gameObject.SetActive(false);
        GameManager.Instance.ShowWeaponChooseInGame(false);
    }

	void Update () {
	
	}
}
