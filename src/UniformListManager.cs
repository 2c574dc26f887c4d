/*
 * Keeps the uniform materials, returns them by index, and builds a cached order of material
 * indices on first request. Entries in the insert-data list can put listed indices at the position
 * where a given index comes up.
 */
using System.Collections.Generic;
using UnityEngine;

public class UniformListManager : SingletonCustom<UniformListManager>
{
    public List<Material> materialsList;

    /// <summary>
    /// Built once and then returned unchanged; only a null or empty array starts a rebuild.
    /// </summary>
    int[] selectUniformOrder;
	List<OrderInsertData> selectUniformOrderInsertData = new List<OrderInsertData>();
	List<int> selectUniformOrderTemp = new List<int>();
	public struct OrderInsertData
	{
		public int orderNo;
		public int[] insertNo;
	}

    public Material GetUniformMaterial(int _no)
    {
        return materialsList[_no];
    }

    public int GetUniformNum()
    {
        return materialsList.Count;
    }

    public int[] GetSelectuniformOrder()
	{
		if(selectUniformOrder == null || selectUniformOrder.Length == 0)
		{
			selectUniformOrder = new int[materialsList.Count];

			for(int i = 0; i < materialsList.Count; i++)
			{
				selectUniformOrderTemp.Add(i);
			}

			int checkNum = -1;

			// Indices are taken in ascending order from the temp list, so with no insert entries
			// three materials give {0, 1, 2}.
			for(int i = 0; i < selectUniformOrder.Length; i++)
			{
				selectUniformOrder[i] = selectUniformOrderTemp[0];
				selectUniformOrderTemp.RemoveAt(0);

				checkNum = CheckOrderInsertData(selectUniformOrder[i]);

				if(checkNum >= 0)
				{
					// The listed indices fill consecutive slots from this one and are removed from
					// the temp list so they are not taken again.
					for(int j = 0; j < selectUniformOrderInsertData[checkNum].insertNo.Length; j++)
					{
						selectUniformOrder[i] = selectUniformOrderInsertData[checkNum].insertNo[j];
						selectUniformOrderTemp.Remove(selectUniformOrderInsertData[checkNum].insertNo[j]);
						++i;
					}
				}
			}
		}

		return selectUniformOrder;
	}

	/// <summary>
	/// Linear search that returns the position of the first entry whose orderNo matches, or -1.
	/// </summary>
	int CheckOrderInsertData(int _orderNo)
    {
		for(int i = 0; i < selectUniformOrderInsertData.Count; i++)
        {
			if(selectUniformOrderInsertData[i].orderNo == _orderNo)
            {
				return i;
            }
        }
		return -1;
    }
}
