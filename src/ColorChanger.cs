/*
 * Recolors a set of materials from a color palette, picked either through generated UI buttons or
 * by clicking child ColorItem objects. Start applies the first palette color, then either builds
 * one button per color or gives each child ColorItem its index, this component and a tinted
 * material copy. Every selection ends in _ChangeColor, whose property setter rewrites "_Color" on
 * all target materials.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorChanger : MonoBehaviour 
{
	[SerializeField]
	private bool _isUIBased;

	[SerializeField]
	private Material[] _targetMaterials;

	[SerializeField]
	private Color[] _colors;

	[SerializeField]
	private Transform _colorPanel;

	[SerializeField]
	private Transform _colorButtonPrefab;

	private int _colorIndex;

	private int _ColorIndex
	{
		get { return _colorIndex; }

		set 
		{ 
			_colorIndex = value;

			_UpdateColor();
		}
	}

	private void Start()
	{
		// Needs a non-empty palette, since the setter immediately reads _colors at index 0.
		_ColorIndex = 0;

		if(_isUIBased)
		{
			_PlaceButtons();
		}

		else
		{
			int _index = 0;
			ColorItem[] _colorItems = gameObject.GetComponentsInChildren<ColorItem>();

			foreach(ColorItem _item in _colorItems)
			{
				_item._colorIndex = _index;
				_item._colorChangerRef = this;
				// Children get palette indexes 0, 1, 2… in GetComponentsInChildren order, so the
				// palette needs at least as many colors as there are ColorItem children.
				_item.CloneMaterial(_targetMaterials[0], _colors[_index]);

				_index++;
			}
		}
	}

	private void _PlaceButtons()
	{
		int _colorCounter = 0;

		foreach(Color _color in _colors)
		{
			Transform _newButton = Instantiate(_colorButtonPrefab);
			_newButton.SetParent(_colorPanel);
			_newButton.GetComponent<Image>().color = _colors[_colorCounter];

			// Post-increment passes 0 to the first button, then 1, and so on; each listener
			// captures its own copied index.
			_AddButtonClickListener(_newButton.GetComponent<Button>(), _colorCounter++);
				
		}
	}

	public void _UpdateColor()
	{
		foreach(Material _material in _targetMaterials)
		{
			_material.SetColor( "_Color", _colors[_colorIndex] );
		}
	}

	public void _ChangeColor(int _colorIndexValue)
	{
		_ColorIndex = _colorIndexValue;
	}

	private void _AddButtonClickListener(Button _buttonRef, int _colorIndexRef)
	{
		_buttonRef.onClick.AddListener( () => _ChangeColor(_colorIndexRef) );
	}
		
}
