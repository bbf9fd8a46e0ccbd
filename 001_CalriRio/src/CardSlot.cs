/*
 * A UI slot for one tower card in the in-game deck, showing its icon, rank stars and a price that
 * rises with each tower of that card currently standing. A static selected slot keeps one card
 * highlighted at a time. The first click selects the card and previews its tower, and a second
 * click on the same slot confirms the build, spends coins and raises usage. Static coin-change and
 * tower-despawn events, subscribed in Awake, keep availability and usage current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CardSlot : UIBaseSlot
{
	#region Enum

	public enum Placing
	{
		top,
		side,
		both,
		topBig
	}
	
	#endregion
	
	#region Public Events
	
	public static event UnityAction<int, int> confirmBuiltEvent;

	#endregion
	
	#region Static Properties
	
	private static CardSlot _selectedCard;
	
	public static CardSlot selectedCardSlot
	{
		get
		{
			return _selectedCard;
		}
		// Unselects the previous slot before selecting the new one. Assigning the already selected
		// slot unselects it and then reselects it.
		set
		{
			if (_selectedCard != null)
			{
				_selectedCard.SetUnselect();
			}
				
			_selectedCard = value;
				
			if (_selectedCard != null)
			{
				_selectedCard.SetSelect();
			}
		}
	}
	
	#endregion

	#region Public Properties

	public CardItem cardItem { get { return _item as CardItem;} }
	#endregion
	
	#region Private Properties

	/// <summary>
	/// The price grows linearly with usage; for example, 10 coins, an increment of 0.3 and 2 towers
	/// gives 10 * 1.6 = 16. The cast truncates any fraction.
	/// </summary>
	private int actualPrice
	{
		get
		{
			return (int)(_coinRequire * (1 + _usage * _priceIncrement));
		}
	}
	[SerializeField] protected UITexture _icon;

	[SerializeField] protected UILabel _priceLabel;

	[SerializeField] private UIGrid
	_starGrid;

	[SerializeField] private List<GameObject>
	_starGOList = new List<GameObject>();

	[SerializeField] protected GameObject
	_tickIconGO;

	[SerializeField] private GameObject
	_cardHolderGO;

	protected bool
	_isAvailable = true;

	protected int
	_coinRequire = 10;

	protected float
	_priceIncrement = 0.3f;

	protected TweenRotation
	_tweenRotation;

	protected GameObject
	_tower;

	protected int
	_usage;

	#endregion

	public UnityAction tutorialAction;
	
	#region Unity Methods
	
	/// <summary>
	/// The static events are paired with removal in OnDestroy so destroyed slots are not called.
	/// </summary>
	void Awake()
	{
		CoinSystem.coinChangedEvent += SetAvailable;
		Tower.towerDespawnedEvent += DecreaseUsage;
	}
	
	void OnDestroy()
	{
		CoinSystem.coinChangedEvent -= SetAvailable;
		Tower.towerDespawnedEvent -= DecreaseUsage;
	}

	#endregion
	
	#region Methods

	public override void InitSlot(BaseItem item) {
		base.InitSlot(item);

		if(cardItem == null)
			return;


		CardData cd = cardItem.data;


		float buff = MasterCardManager.GetBuffAmount(cd.group);
		// A positive buff is read as a percentage (80 becomes 0.8), while zero or a negative value
		// leaves the costs unscaled.
		buff = buff > 0 ? buff / 100f : 1f;
		
		// For example, a buildCost of 25 with a buff of 0.8 floors to 20.
		_coinRequire = Mathf.FloorToInt(cd.buildCost * buff);
		_priceIncrement = cd.costIncrement * buff;
		_tower = cd.towerPrefab;

		_icon.mainTexture = cd.texture;

		SetStars(cd.rank, cd.GetMaxRank());
		
		_priceLabel.text = _coinRequire.ToString();

		// The tween may be absent, and ToggleSelect checks for that.
		_tweenRotation = _tickIconGO.GetComponent<TweenRotation>();
		
		SetUsage(0);
	}
	

	void OnClick()
	{
		// An unaffordable card shows a message and never becomes selected.
		if (!_isAvailable)
		{
			new FloatingText()
			{
				text = LocalizeUtils.Localize(TermCategory.InGame, "No enough golds"),
				position = FloatingTextPosition.Middle,
				duration = 1.5f,
			}.Show();

			return;
		}

		// A second click on the selected slot confirms instead of previewing again.
		if (selectedCardSlot == this)
		{
			ConfirmBuildTower();
			return;
		}
		
		selectedCardSlot = this;
		TowerConstructor.PreviewTower(_tower.transform);
	}

	public void SetSelect()
	{
		ToggleSelect(true);
	}
	
	public void SetUnselect()
	{
		ToggleSelect(false);
	}
	
	public void ToggleSelect(bool isSelect)
	{
		_cardHolderGO.SetActive(!isSelect);
		_tickIconGO.SetActive(isSelect);

		if (_tweenRotation == null)
		{
			return;
		}
		
		_tweenRotation.enabled = isSelect;
		// The rotation is reset to the start angle on select and to zero on unselect, so each
		// selection replays the spin from the start.
		_tweenRotation.transform.eulerAngles = isSelect ? _tweenRotation.from : Vector3.zero;
		if (isSelect)
		{
			_tweenRotation.SetStartToCurrentValue();
			_tweenRotation.PlayForward();
		}
	}
	
	public virtual void ConfirmBuildTower()
	{
		// Nothing is charged or counted if the constructor refuses the build.
		if(!TowerConstructor.ConfirmBuildTower())
			return;
		
		selectedCardSlot = null;
		
		// The price is read before UpdateUsage, so the charge uses the usage from before this
		// build.
		CoinSystem.SpendCoin(actualPrice);

		UpdateUsage();

		CardManager.HideInGameDeck(true);

		if (tutorialAction != null) {
			tutorialAction();
			// The tutorial callback fires once and is then dropped.
			tutorialAction = null;
		}

		if (confirmBuiltEvent != null) {
			confirmBuiltEvent(cardItem.data.id, _usage);
		}
	}

	void DecreaseUsage (Tower tower)
	{
		// Only towers built from this card lower its price.
		if (tower.cardId != cardItem.data.id) {
			return;
		}

		UpdateUsage (-1);
	}

	void UpdateUsage (int amount = 1)
	{
		int usage = _usage + amount;
		// The clamp only sets a floor, so a decrement from 0 stays at 0.
		SetUsage(Mathf.Clamp(usage, 0, usage));
	}

	protected virtual void SetUsage(int amount = 0)
	{
		_usage = amount;
		_priceLabel.text = actualPrice.ToString();
		
		// The price changed, so affordability must be rechecked.
		SetAvailable();
	}
	
	
	public static void ClearSelect()
	{
		selectedCardSlot = null;
	}
	
	protected virtual void SetAvailable()
	{
		_isAvailable = CoinSystem.count >= actualPrice;
		
		if (_isAvailable)
		{
			_icon.color = Color.white;
			_priceLabel.color = Color.white;
		}
		else
		{
			// Stops any LeanTween running on this slot before greying it out.
			LeanTween.cancel(this.gameObject);
			_icon.color = new Color(0.15f, 0.15f, 0.15f);
			_priceLabel.color = new Color(0.15f, 0.15f, 0.15f);
		}
	}

	protected void SetStars (int rank, int maxRank = 0) {
		for (int i = 0; i < _starGOList.Count; i++) {
			GameObject starGO = _starGOList[i];

			if (starGO == null) {
				continue;
			}

			// Stars past maxRank are hidden, and earned ones are white with the rest grey; rank 2
			// with max 3 gives two white stars and one grey.
			starGO.SetActive(i < maxRank);

			UISprite sprite = starGO.GetComponent<UISprite>();
			if (sprite == null) {
				continue;
			}

			sprite.color = i < rank ? Color.white : new Color(.6f, .6f, .6f);
		}

		_starGrid.repositionNow = true;
	}
	#endregion
}
