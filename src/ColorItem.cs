/*
 * Gives a clickable object its own tinted copy of a material and reports clicks to a ColorChanger.
 * CloneMaterial copies and tints the given material, then swaps the copy onto renderers under the
 * first two target transforms whose shared material is the original. OnMouseDown forwards
 * _colorIndex, so ColorChanger must set it and _colorChangerRef first.
 */
using UnityEngine;

public class ColorItem : MonoBehaviour 
{
	[SerializeField]
	private Transform[] _targetMeshes;

	public int _colorIndex;

	private int _ColorIndex
	{
		get { return _colorIndex; }

		set 
		{ 
			_colorIndex = value;

			_UpdateColor();
		}
	}

	public ColorChanger _colorChangerRef;

	private Material _newMaterialClone;
	private Material _materialRef;

	private void Start () 
	{
	}
	
	// Update is called once per frame
	private void Update () 
	{
	
	}

	private void _UpdateColor()
	{
	}

	private void OnMouseDown()
	{
		_colorChangerRef._ChangeColor(_colorIndex);
	}

	public void CloneMaterial(Material _materialRefEx, Color _colorRefEx)
	{
		_materialRef = _materialRefEx;
		_newMaterialClone = new Material(_materialRefEx);
		_newMaterialClone.SetColor("_Color", _colorRefEx);		

		_UpdateAllMeshWithClonedMaterial( _targetMeshes[0] );
		_UpdateAllMeshWithClonedMaterial( _targetMeshes[1] );
	}

	private void _UpdateAllMeshWithClonedMaterial(Transform _transformRef)
	{
		// Iterating a Transform visits direct children only; the recursion reaches deeper
		// descendants, while the transform passed in is never checked itself.
		foreach(Transform _mesh in _transformRef)
		{
			if( _mesh.GetComponent<Renderer>() != null )
				if(_mesh.GetComponent<Renderer>().sharedMaterial == _materialRef)
				{
					_mesh.GetComponent<Renderer>().material =_newMaterialClone;
					Debug.Log(_mesh.name);
				}

			_UpdateAllMeshWithClonedMaterial(_mesh);
		}
	}


}
