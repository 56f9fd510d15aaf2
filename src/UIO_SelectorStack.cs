/*
 * Builds and drives a vertical menu of items, each able to cycle through a set of labels.
 * addToSelectionList creates an item, registers it by id and with the screen's interaction and
 * controller lists, and restacks the column. secondaryInit then restores a saved selection and
 * creates the pointer sprite. moveThroughStack wraps the selection index, cycles the selected
 * item's options and saves the index under selectionID. Update keeps the pointer beside the
 * selected item with a small bounce.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIO_SelectorStack : MGUIObject 
{
	public float yAnchor = 0;
	
	public float lineHeight = 130;
	public float fontSizeOverride = 40;

	// Gap between each stack item
	public float gap = 10;

	public TMPro.TMP_FontAsset fontOverride;

	/// <summary>
	/// When non-empty, the selected index is read from and written to the primary user's data under
	/// this key.
	/// </summary>
	public string selectionID = string.Empty;
	public string dataPrefix = "SETTINGS";
	
	private MGBaseObject _menuPointer;
	private UIO_SelectorStackItem _selectedItem;

	List<UIO_SelectorStackItem> _listItems = new List<UIO_SelectorStackItem>();
	/// <summary>
	/// Keyed by itemID; on a duplicate id the first item stays here while the list holds both.
	/// </summary>
	Dictionary<string, UIO_SelectorStackItem> _itemDictionary = new Dictionary<string, UIO_SelectorStackItem>();

	int _currentListIndex = 0;

	float _dpadUprepeatDelay;
	float _dpadDownrepeatDelay;
	float _dpadLeftrepeatDelay;
	float _dpadRightrepeatDelay;

	float _pointerBounceX = 0;
	float _pointerGravX = 0;

	public override void init()
	{	
		base.init();
	}

	public override void secondaryInit()
	{
		base.secondaryInit();

		// A saved index past the current item count is ignored, so items must be added before
		// secondaryInit for it to apply.
		if(selectionID.Length > 0)
		{
			int savedSelection = UserDataManager.PrimaryUser.GetInt(selectionID, -1);
			if(savedSelection > -1)
			{
				if(_listItems.Count > savedSelection)
				{
					_currentListIndex = savedSelection;
					_selectedItem = _listItems[_currentListIndex];
				}
			}
		}

		_menuPointer = _parentContainer.createSprite("gPointer");
		_menuPointer.transform.parent = transform;
		if(_listItems.Count > 0)
		{
			_menuPointer.x = _listItems[_currentListIndex].x - _listItems[0].w2 - 20f;
			_menuPointer.y = _listItems[_currentListIndex].y;
		}
		else
		{
			_menuPointer.gameObject.SetActive(false);
		}
		
		// The pointer ends up hidden in every case after being placed.
		_menuPointer.gameObject.SetActive(false);

		rebuildStack();
	}

	public UIO_SelectorStackItem getItemByName(string inName, bool ignoreWarning = false)
	{
		if(_itemDictionary.ContainsKey(inName))
		{
			return _itemDictionary[inName];
		}
        if(!ignoreWarning)
        {
       		Debug.Log("### No item named: " + inName);
        }	
		return null;
	}

	/// <summary>
	/// Scans each item's own selected flag rather than using _selectedItem.
	/// </summary>
	public UIO_SelectorStackItem GetCurrentSelectedItem()
	{
		foreach (var lItem in _listItems)
			{
				if (lItem.selected == true)
				{
					return lItem;
				}
			}

		return null;
	}

	public void reshuffleListYStack()
	{
		// Fix UIScreen parenting for some reason
		transform.localScale = Vector3.one;
		
		int entryIndex = 0;
		float yAmount = yAnchor;

		// Stacks items downward from yAnchor, each placed its own height plus lineHeight plus gap
		// below the last. With yAnchor 0, h 50, lineHeight 130 and gap 10, the items sit at 0,
		// -190 and -380.
		foreach(UIO_SelectorStackItem sItem in _listItems)
		{
			sItem.y = yAmount;
			yAmount -= sItem.h + sItem.lineHeight + sItem.gap;
			entryIndex++;
		}
	}

	public UIO_SelectorStackItem addToSelectionList(string itemID, string dataID, string[] inLabelArray, UIO_SelectorStackItem.StackItemType itemType = UIO_SelectorStackItem.StackItemType.Slider, System.Action<MGUIInteraction> inCallback = null, float inLabelSize = 0, float lineHeight = -1, float gap = -1, int cycleIndex = 0, bool isSettingsOption = false)
	{
		// Fix UIScreen parenting for some reason
		transform.localScale = Vector3.one;

		// Fails only when both the labels and the id are empty.
		if(inLabelArray.Length == 0 && itemID.Length == 0)
		{
			Debug.LogError("--- addToSelectionList() failed > no labels or itemID supplied");
			return null;
		}

		UIO_SelectorStackItem newStackItem = _parentContainer.createObj<UIO_SelectorStackItem>(itemID);
		newStackItem.labelArray = inLabelArray;
		newStackItem.callback = inCallback;
		newStackItem.selectionID = itemID;
		newStackItem.itemType = itemType;
		newStackItem.dataID = dataID;
		// A negative lineHeight or gap means the item uses the stack's own value.
		newStackItem.lineHeight = lineHeight >= 0 ? lineHeight : this.lineHeight;
		newStackItem.gap = gap >= 0 ? gap : this.gap;
		newStackItem.defaultSetting = cycleIndex;
		newStackItem.isSettingsOption = isSettingsOption;
		newStackItem.parentStack = this;
		if (inLabelSize > 0)
		{
			newStackItem.textSize = inLabelSize;
		}
		else
		{
			newStackItem.textSize = fontSizeOverride;
		}
		newStackItem.fontOverride = fontOverride;
		newStackItem.parentID = dataPrefix;
		newStackItem.transform.parent = transform;

		_listItems.Add(newStackItem);
		if(!_itemDictionary.ContainsKey(itemID))
		{
			_itemDictionary.Add(itemID, newStackItem);
		}
		else
		{
			Debug.LogWarning("itemID already in use: "+itemID);
		}
	
		newStackItem.buildItem();

		if(inCallback != null)
		{
			_uiScreen.setObjectInteraction(newStackItem, inCallback, MGUIInteraction.interactionPhase.up);
		}
		else
		{
			// Items without a callback cycle their labels when clicked.
			_uiScreen.setObjectInteraction(newStackItem, cycleByClick, MGUIInteraction.interactionPhase.up);
		}
		

		// The item whose position matches the current index becomes _selectedItem as it is added.
		if(_listItems.Count-1 == _currentListIndex)
		{
			_selectedItem = newStackItem;
		}

		newStackItem.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;

		reshuffleListYStack();

		if(_uiScreen != null)
		{
			UI_Screen_DeathSquared_Base DSScreen = _uiScreen as UI_Screen_DeathSquared_Base;
			if(DSScreen != null)
			{
				DSScreen.addToControllerObjects(newStackItem);
			}
		}
		return newStackItem;
	}

	private void cycleByClick(MGUIInteraction uii)
	{
		UIO_SelectorStackItem itemToCycle = uii.parentObj as UIO_SelectorStackItem;
		if(itemToCycle != null)
		{
			itemToCycle.cycleByClick();
		}

		rebuildStack();
	}

	public void rebuildStack()
	{
		for(int i = 0; i < _listItems.Count; i++)
		{
			_listItems[i].Deselect();
		}
	}


	public bool checkValue(string itemName, string valCheck)
	{
		UIO_SelectorStackItem itemToCheck = getItemByName(itemName);
		if(itemToCheck != null)
		{
			return (itemToCheck.currentLabel == valCheck);
		}
		return false;
	}

	public void moveThroughStack(int inH, int inV)
	{
		if(inV != 0)
		{
			int previousIndex = _currentListIndex;
			_currentListIndex+=inV;

			// Wraps at both ends: with three items, moving up from 0 gives 2, and moving down from
			// 2 gives 0.
			if(_currentListIndex < 0)
			{
				_currentListIndex = _listItems.Count - 1;
			}

			if(_currentListIndex > _listItems.Count - 1)
			{
				_currentListIndex = 0;
			}

			// With one item the index wraps onto itself, so no deselect or select happens.
			if(_currentListIndex != previousIndex)
			{
				_listItems[previousIndex].Deselect();	
				_listItems[_currentListIndex].Select();
			}

			UserDataManager.PrimaryUser.SetInt(selectionID, _currentListIndex);
		}
		
		_selectedItem = _listItems[_currentListIndex];
		if(inH != 0 && _selectedItem != null)
		{
			_selectedItem.cycleOptions(inH);
		}
	}


	public void setSelectedItem(UIO_SelectorStackItem inItem)
	{
		foreach(UIO_SelectorStackItem lItem in _listItems)
		{
			if(lItem != inItem)
			{
				lItem.Deselect();
			}
		}
		inItem.Select();
		_selectedItem = inItem;
		_currentListIndex = _listItems.IndexOf(inItem);
	}

	public override void Update()
	{
		base.Update();

		_dpadUprepeatDelay -= MGTime.deltaTimeUI;
		_dpadDownrepeatDelay -= MGTime.deltaTimeUI;
		_dpadLeftrepeatDelay -= MGTime.deltaTimeUI;
		_dpadRightrepeatDelay -= MGTime.deltaTimeUI;

		if(_selectedItem != null && _menuPointer != null)
		{
			_menuPointer.x = _selectedItem.x - 20f + _pointerBounceX;
			_menuPointer.y = _selectedItem.y;
		}

		// The bounce pulls the pointer left and lets it fall back. After each reset to offset 0
		// with speed -2, the speed rises by 10 per second. At 60 frames per second the offset
		// reaches about -11 after 12 frames and returns to 0 about 12 frames later.
		_pointerGravX += MGTime.deltaTimeUI*10f;
		_pointerBounceX += _pointerGravX;

		if(_pointerBounceX > 0f)
		{
			_pointerBounceX = 0;
			_pointerGravX = -2f;
		}
	}
}
