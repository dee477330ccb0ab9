/*
 * Three class or struct attributes, each storing its constructor argument behind a getter, which
 * the tray menu builder reads by reflection.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
public class DefaultItemAttribute: Attribute
{
	private bool mIsDefault;

	public DefaultItemAttribute (bool isDefault)
	{
		mIsDefault = isDefault;
	}

	public bool IsDefault()
	{
		return mIsDefault;
	}	
}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
public class OrderAttribute: Attribute
{
	/// <summary>
	/// Groups without this attribute sort as 0, so negative orders come before them.
	/// </summary>
	private float mOrder;

	public OrderAttribute (float order)
	{
		mOrder = order;
	}

	public float Order()
	{
		return mOrder;
	}	
}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
public class FamilyAttribute: Attribute
{
	private string mFamily;

	public FamilyAttribute (string family)
	{
		mFamily = family;
	}

	public string Family()
	{
		return mFamily;
	}	
}
