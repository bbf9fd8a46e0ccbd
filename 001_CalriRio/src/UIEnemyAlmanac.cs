/*
 * Shows the enemy almanac as a scrolling set of slots plus a detail panel. Opening it cancels game
 * preparation, fetches the current map's enemy list and calls EnemyAlmanacManager.Init. Init
 * raises the events that fill the slots through Set and show the default enemy through
 * SelectEnemy. Closing restarts preparation and removes the slots.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CalriRio;
using UnityEngine.Events;



public class UIEnemyAlmanac : UIScrollSlots
{
    [SerializeField]
    private UITexture _selectedMonsterTexture;

    [SerializeField]
    private UILabel _nameLabel;

    [SerializeField]
    private UILabel _featureLabel;

    [SerializeField]
    private UILabel _descriptionLabel;

    [SerializeField]
    private UILabel _attackLabel;

    [SerializeField]
    private UILabel _hpLabel;

    [SerializeField]
    private UILabel _speedLabel;

    private EnemyData _selectedEnemyData;

    private List<EnemyData> _enemyDataList = new List<EnemyData>();


    private void Awake()
    {
        EnemyAlmanacManager.initializedEvent += Set;
        EnemyAlmanacManager.enemySelectedEvent += SelectEnemy;
        EnemyAlmanacManager.uiToggledEvent += Toggle;
    }

    private void OnDestroy()
    {
        EnemyAlmanacManager.initializedEvent -= Set;
        EnemyAlmanacManager.enemySelectedEvent -= SelectEnemy;
        EnemyAlmanacManager.uiToggledEvent -= Toggle;
    }

    protected override void Set(List<Item> items)
    {
        Debug.LogFormat("UIEnemyAlmanac:Set - items.Count={0}", items.Count);
        bool isInMap = false;
        for (int i = 0, count = items.Count; i < count; i++)
        {
            Item item = items[i];
            // Slots that are not UIEnemyAlmanacSlot are skipped. An item that is not an
            // AlmanacEntry still reaches its slot's Set, which ignores it.
            UIEnemyAlmanacSlot slot = GetSlot(i) as UIEnemyAlmanacSlot;
            if (slot != null)
            {
                slot.Set(item);

                AlmanacEntry entry = item as AlmanacEntry;
                if (entry == null)
                {
                    continue ;
                }
                
                // isInMap is true for enemies in the current map's list. Toggle fills that list
                // before Init raises the event that calls Set.
                isInMap = _enemyDataList.Contains(entry.data);
                // Ids are padded to three digits, with A for in-map enemies and B for the rest. Id
                // 7 in the map gives EnemyAlmanacSlotA007; id 1234 keeps all four digits.
                slot.name = string.Format("EnemyAlmanacSlot{0}{1:D3}", isInMap ? "A" : "B", entry.data.id);
                slot.ToggleMonsterInGame(isInMap);
            }
        }

        ResetPosition(true);
    }

    private void SelectEnemy(EnemyData enemyData)
    {
        if (enemyData == null)
        {
            return ;
        }
        _selectedEnemyData = enemyData;
        _selectedMonsterTexture.mainTexture = _selectedEnemyData.iconTexture;
        // Resizes the widget to match the newly assigned icon texture.
        _selectedMonsterTexture.MakePixelPerfect();
        _nameLabel.text = LocalizeUtils.Localize(TermCategory.Enemy, _selectedEnemyData.name);
        _featureLabel.text = LocalizeUtils.Localize(TermCategory.Enemy, _selectedEnemyData.feature);
        _descriptionLabel.text = LocalizeUtils.Localize(TermCategory.Enemy, _selectedEnemyData.description);

        _attackLabel.text = _selectedEnemyData.attackPower.ToString();
        _hpLabel.text = _selectedEnemyData.maxHP.ToString();

        string speedText = LocalizeUtils.Localize(TermCategory.Enemy,"Normal");
        // Under 1 second reads Fast and over 1.25 reads Slow. Values from 1 to 1.25 inclusive stay
        // Normal, so 1.1 shows Normal.
        if (_selectedEnemyData.moveSeconds < 1f)
        {
            speedText = LocalizeUtils.Localize(TermCategory.Enemy,"Fast");
        }
        else if (_selectedEnemyData.moveSeconds > 1.25f)
        {
            speedText = LocalizeUtils.Localize(TermCategory.Enemy,"Slow");
        }

        _speedLabel.text = speedText;
    }

    protected override void Toggle(bool show)
    {
        base.Toggle(show);

        if (show)
        {
            // Game preparation is held off while the almanac is open and restarted when it closes.
            GameManager.CancelPrepareGame();

            _enemyDataList = WaveManager.DoGetMapEnemyDataList();
            EnemyAlmanacManager.Init(); //重新加载
        }
        else
        {
            GameManager.StartPrepareGame();
            RemoveAllSlots();
        }
    }
}
