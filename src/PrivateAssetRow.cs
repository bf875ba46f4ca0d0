/*
 * Manages four spacer objects in a row. RemoveSpacePlaceholder hides the highest-numbered spacer
 * that is active, working from 4 down to 1. AddSpacePlaceholder shows the lowest-numbered spacer
 * that is inactive, working from 1 up to 4. Each call changes at most one spacer, and does nothing
 * when all four are already in the target state. assetsCount and MyAssets are not used here.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrivateAssetRow : MonoBehaviour
{
	[SerializeField] public GameObject spacePlaceholder1;
	[SerializeField] public GameObject spacePlaceholder2;
	[SerializeField] public GameObject spacePlaceholder3;
	[SerializeField] public GameObject spacePlaceholder4;	
	[SerializeField] public int assetsCount;
	
	[SerializeField] public List<PrivateAssetHolder> MyAssets;
	/// <summary>
	/// The check uses activeSelf, so it reads each spacer's own flag, whatever its parent's state.
	/// For example, with 1 and 2 active and 3 and 4 hidden, this hides 2.
	/// </summary>
	public void RemoveSpacePlaceholder()
	{
		if (spacePlaceholder4.activeSelf == true)
		{
			spacePlaceholder4.SetActive(false);
		}
		else
		{
			if (spacePlaceholder3.activeSelf == true)
			{
				spacePlaceholder3.SetActive(false);
			}
			else
			{
				if (spacePlaceholder2.activeSelf == true)
				{
					spacePlaceholder2.SetActive(false);
				}
				else
				{
					if (spacePlaceholder1.activeSelf == true)
					{
						spacePlaceholder1.SetActive(false);
					}
				}
			}
		}
	}
	/// <summary>
	/// Add does not mirror Remove when there are gaps. With 1 hidden and 2 active, Add turns on 1
	/// rather than 3.
	/// </summary>
	public void AddSpacePlaceholder()
	{
		if(spacePlaceholder1.activeSelf == false)
		{
			spacePlaceholder1.SetActive(true);
		}
		else
		{
			if(spacePlaceholder2.activeSelf == false)
			{
				spacePlaceholder2.SetActive(true);
			}
			else
			{
				if (spacePlaceholder3.activeSelf == false)
				{
					spacePlaceholder3.SetActive(true);
				}
				else
				{
					if (spacePlaceholder4.activeSelf == false)
					{
						spacePlaceholder4.SetActive(true);
					}
				}
			}
		}
	}
}
