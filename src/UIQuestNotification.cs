/*
 * Shows a clickable panel announcing a pending quest, with either a display copy of the quest
 * giver or the quest icon. OnQuestPending stores the quest and builds its visual through
 * PendQuest. The panel is visible only while CanShow holds: it is hidden when a primary window
 * opens or a tutorial starts, and shown again with an appearance tween when windows close. Visuals
 * are built once per prefab or sprite and kept in a static pool under Panel, and HideAll
 * deactivates them. Clicking a shown panel hides it and asks the current player's quests to begin
 * the pending quest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class UIQuestNotification : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Keyed by the giver prefab or the icon sprite. Each value is a holder object under Panel,
    /// created on first use and reused afterwards.
    /// </summary>
    private static readonly Dictionary<object, GameObject> Pool = new Dictionary<object, GameObject>();
    public Transform Panel;
    public GameObject ShineEffect;
    [NonSerialized]
    public QuestData Quest;

    private Animator currentAnimator;

    public static UIQuestNotification Instance;
    private GameObject currentPrefab;
    private Coroutine animRoutine;

    private void Awake()
    {
        Instance = this;
        HideAll();
        CBQuestManager.OnQuestPending += OnQuestPending;
        Player.OnBeforeLoad += HideAll;
        TutorialBase.OnGlobalStartEvent += TutorialBaseOnOnGlobalStartEvent;
        GUIManager.OnWindowOpened += GUIManager_OnWindowOpened;
        GUIManager.OnWindowClosed += GUIManager_OnWindowClosed;
    }

    private void OnDestroy()
    {
        Pool.Clear();
        CBQuestManager.OnQuestPending -= OnQuestPending;
        Player.OnBeforeLoad -= HideAll;
        TutorialBase.OnGlobalStartEvent -= TutorialBaseOnOnGlobalStartEvent;
        GUIManager.OnWindowOpened -= GUIManager_OnWindowOpened;
        GUIManager.OnWindowClosed -= GUIManager_OnWindowClosed;
    }

    public void HideAll()
    {
        StopAllCoroutines();
        HideMobPrefabs();
        Quest = null;
        currentPrefab = null;
        Panel.gameObject.SetActive(false);
    }

    private bool CanShow
    {
        get
        {
            // True only for the current player, with the LocalSpace camera restriction bit clear
            // and no window open.
            return
                Player.Active.IsCurrent() &&
                (GameCamera.GetRestrictions() & CameraRestrictions.LocalSpace) <= 0 &&
                !GUIManager.Instance.AnyWindowsOpened();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The quest has to be read before HideAll, which clears it. A click while no quest is
        // shown only hides the panel.
        bool isOpened = Quest != null;
        HideAll();
        if (!isOpened)
        {
            return;
        }

        Quest = null;
        Player.Current.Quests.QuestPendingBegin();
    }

    private void OnQuestPending(QuestData quest)
    {
        // The first notification appears after a one-second delay, and one arriving while a quest
        // is already shown replaces it at once. Stopping coroutines drops any delay still waiting,
        // so only the latest pending quest appears.
        StopAllCoroutines();

        if (Quest == null)
        {
            StartCoroutine(WaitPend(quest));
        }
        else
        {
            PendQuest(quest);
        }
    }

    private void HideAll(Player _player, bool _b)
    {
        HideAll();
    }

    private void TutorialBaseOnOnGlobalStartEvent(TutorialBase tutorialBase)
    {
        GUIManager_OnWindowOpened();
    }

    private void GUIManager_OnWindowOpened(WindowBase window = null)
    {
        if (window != null && (window.Settings & WindowBase.WindowSettings.Secondary) != 0)
        {
            return;
        }

        Panel.gameObject.SetActive(false);
    }

    private void PlayAppearance()
    {
        // Both tweens run only when a visual has been built for the pending quest.
        if (currentPrefab != null)
            {
                TweenScaleMulti.Begin(currentPrefab, 0.4f, Vector3.one * 100f, Vector3.one * 0.1f, Vector3.one * 1.1f, Vector3.one);
                TweenScaleMulti.Begin(ShineEffect, 3f, Vector3.one, Vector3.one * 0.1f, Vector3.one * 3f, Vector3.one * 3f, Vector3.one * 3f, Vector3.one * 1.2f);
            }
    }

    private void GUIManager_OnWindowClosed(WindowBase window = null)
    {
        if (CanShow)
        {
            // Only a quest that is still waiting with its panel hidden is re-shown, so the tween
            // is not replayed on a visible panel.
            if (Quest != null && !Panel.gameObject.activeSelf)
            {
                Panel.gameObject.SetActive(true);
                PlayAppearance();
            }
        }
    }

    private IEnumerator WaitPend(QuestData questData)
    {
        yield return new WaitForSeconds(1f);
        PendQuest(questData);
    }

    private void PendQuest(QuestData quest)
    {
        if (quest == null)
        {
            return;
        }

        Quest = quest;
        // The quest is stored even when the panel cannot show yet, so GUIManager_OnWindowClosed
        // can reveal it later.
        Panel.gameObject.SetActive(CanShow);
        HideMobPrefabs();
        GameObject giver = Quest.GiverPrefab;
        // The giver prefab takes priority, and the icon sprite is the fallback.
        if (giver != null)
        {
            ShowPrefab(giver);
        }
        else
        {
            ShowPrefab(Quest.icon);
        }
    }

    private void HideMobPrefabs()
    {
        foreach (var o in Pool.Values)
        {
            o.SetActive(false);
        }
    }

    private void ShowPrefab(GameObject _prefab)
    {
        currentPrefab = GetMobPrefab(_prefab);
        currentPrefab.SetActive(true);
        StartClickerAnim(currentPrefab);
    }

    private void ShowPrefab(Sprite _image)
    {
        currentPrefab = GetMobPrefab(_image);
        currentPrefab.SetActive(true);
    }

    private void DeactivateBehaviour<T>(GameObject _object) where T : MonoBehaviour
    {
        var objExt = _object.GetComponent<T>();
        if (objExt != null)
        {
            objExt.enabled = false;
        }
    }

    private GameObject GetMobPrefab(GameObject _prefab)
    {
        GameObject prefabHolder;
        if (Pool.TryGetValue(_prefab, out prefabHolder))
        {
            return prefabHolder;
        }

        // A new pool entry is an empty holder with a copy of the prefab inside. The copy keeps its
        // local transform through SetParent with false, and the holder takes the copy's name
        // without the "(Clone)" suffix.
        prefabHolder = new GameObject();
        var npcClone = Instantiate(_prefab);
        Vector3 npcScale = npcClone.transform.localScale;
        npcClone.SetActive(true);
        npcClone.transform.SetParent(prefabHolder.transform, false);
        prefabHolder.name = npcClone.name.Replace("(Clone)", string.Empty);
        Pool.Add(_prefab, prefabHolder);

        // These behaviours are disabled and the colliders destroyed, so the copy keeps only its
        // look and none of those components runs on it.
        DeactivateBehaviour<UnitAppearance>(npcClone);
        DeactivateBehaviour<Billboard>(npcClone);
        DeactivateBehaviour<Unit>(npcClone);
        DeactivateBehaviour<ClickerObject>(npcClone);

        foreach (Collider col in npcClone.GetComponents<Collider>())
        {
            Destroy(col);
        }

        prefabHolder.layer = 5;
        // This SetParent keeps the world position, which is why the local position and scale are
        // set right after.
        prefabHolder.transform.SetParent(Panel);
        prefabHolder.transform.localPosition = Vector3.zero;
        prefabHolder.transform.localScale = Vector3.one * 100;

        // The true argument includes inactive children, so the holder, the copy and every
        // descendant end up on layer 5.
        var iters = npcClone.GetComponentsInChildren<Transform>(true);
        npcClone.layer = 5;
        foreach (Transform iter in iters)
        {
            iter.gameObject.layer = 5;
        }

        npcClone.transform.localPosition = Vector3.zero;
        // Abs drops a mirroring sign. A source scale of (-1, 1, 1) becomes (1.8, 1.8, 1.8) inside
        // a holder that is itself scaled by 100.
        npcClone.transform.localScale = Vector3.Scale(npcScale, Vector3.one * 1.8f).Abs();
        npcClone.transform.rotation = new Quaternion(0, 0, 0, 0);
        return prefabHolder;
    }

    private GameObject GetMobPrefab(Sprite _image)
    {
        GameObject prefabHolder;
        if (Pool.TryGetValue(_image, out prefabHolder))
        {
            return prefabHolder;
        }

        prefabHolder = new GameObject(_image.name);
        // Sprite holders start inactive, and ShowPrefab activates the one in use.
        prefabHolder.SetActive(false);
        Pool.Add(_image, prefabHolder);

        prefabHolder.gameObject.layer = 5;
        prefabHolder.transform.SetParent(Panel, false);
        prefabHolder.transform.localPosition = Vector3.zero;
        prefabHolder.transform.localScale = Vector3.one * 100;

        // The image is parented to Panel first and only then moved under the holder. SetNativeSize
        // sizes it to the sprite's pixel size, and the anchored y is zeroed.
        GameObject imageGameObject = new GameObject("img");
        imageGameObject.transform.SetParent(Panel.transform, false);
        var image = imageGameObject.AddComponent<Image>();
        image.sprite = _image;
        image.SetNativeSize();
        var rectTransform = (RectTransform)imageGameObject.transform;
        rectTransform.localPosition = Vector3.zero;
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, 0);
        rectTransform.localScale = Vector3.one;
        rectTransform.rotation = new Quaternion(0, 0, 0, 0);
        imageGameObject.transform.SetParent(prefabHolder.transform);
        return prefabHolder;
    }

    private void StartClickerAnim(GameObject _clicker)
    {
        UnitAppearance.StartAnimationLoop(_clicker.GetComponent<UnitAppearance>(), this, ref animRoutine);
    }
}
