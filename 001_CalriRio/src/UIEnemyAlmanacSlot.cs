/*
 * Displays one almanac entry. Set stores the entry, shows its localized name and icon, and covers
 * the slot with a lock mask until the entry is unlocked. Each slot also listens for enemySeenEvent
 * and clears its mask when the seen enemy is its own. A click selects the slot's enemy through
 * EnemyAlmanacManager.
 */
using UnityEngine;

public class UIEnemyAlmanacSlot : UISlot
{
    [SerializeField]
    private UILabel _monsterNameLabel;

    [SerializeField]
    private UITexture _monsterIconTexture;

    [SerializeField]
    private GameObject _borderInGameGO;

    [SerializeField]
    private GameObject _lockMaskGO;

    private AlmanacEntry _entry;

    private void Awake()
    {
        EnemyAlmanacManager.enemySeenEvent += UnlockCheck;
    }

    private void OnDestroy()
    {
        EnemyAlmanacManager.enemySeenEvent -= UnlockCheck;
    }

    /// <summary>
    /// Reads through the stored entry, so any member using it needs Set to have run with an
    /// AlmanacEntry first.
    /// </summary>
    private EnemyData _enemyData
    {
        get { return _entry.data; }
    }

    public override void Set(Item item)
    {
        AlmanacEntry entry = item as AlmanacEntry;
        if (entry == null)
        {
            return ;
        }
        _entry = entry;
        _monsterNameLabel.text = LocalizeUtils.Localize(TermCategory.Enemy, _enemyData.name);
        _monsterIconTexture.mainTexture = _enemyData.iconTexture;
        if(_monsterIconTexture.mainTexture != null)
        {
            // Tall icons are fitted to height 60; all others, square ones included, are fitted to
            // width 80.
            if(_monsterIconTexture.mainTexture.height > _monsterIconTexture.mainTexture.width)
            {
                UIUtils.MakePixelPerfectFixHeight(_monsterIconTexture, 60);
            }
            else
            {
                UIUtils.MakePixelPerfectFixWidth(_monsterIconTexture, 80);
            }
        }

        ToggleUnlock(_entry.isUnlocked);
    }

    public void OnClick()
    {
        EnemyAlmanacManager.SetSelectedEnemy(_enemyData.id);
    }

    public void ToggleMonsterInGame(bool isInGame)
    {
        if (_borderInGameGO == null)
        {
            return;
        }
        _borderInGameGO.SetActive(isInGame);
    }

    private void UnlockCheck(EnemyData monsterData)
    {
        if (_enemyData != monsterData)
        {
            return ;
        }
        
        // Re-reads the manager's seen list rather than the entry's flag.
        ToggleUnlock(EnemyAlmanacManager.IsEnemySeen(_enemyData.id));
    }

    private void ToggleUnlock(bool isUnlock)
    {
        if (_lockMaskGO == null)
        {
            return;
        }
        _lockMaskGO.SetActive(!isUnlock);
    }
}
