using System.Collections.Generic;

/// <summary>
/// Returns every element equal to Value around a binary-search hit. The list must be sorted for
/// BinarySearch to hold.
/// </summary>
public class ListTools
{
    /// <summary>
    /// Diese Funktion asucht zunächst einen Wert. 
	/// Dann sucht sie alle auf und vor dem Wert liegenden, die gleich sind. 
	/// Von der Stelle an, wo die Werte nicht mehr überenstimmen, verlässt sie die Liste. 
	/// Analog geschieht dies auch in die andere Richtung. Gibt am Ende alle gefundenen zurück.
    /// </summary>
    /// <param name="Value"></param>
    /// <param name="targetList"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static List<T> BinarySearchValue<T>(T Value, List<T> targetList)
    {
        List<T> list = new List<T>();

        int resultIndex = targetList.BinarySearch(Value);
        if (resultIndex < 0)
            return list;

        list.Add(targetList[resultIndex]);

        // upper loop search for entries with the same value 
        for (int i = resultIndex; i >= 0; i--)
        {
            if (resultIndex != i)
            {
                if (!targetList[i].Equals(Value))
                    break;
                
                list.Insert(0, targetList[i]);
            }
        }
        
        // lower loop search for entries with the same value 
        for (int i = resultIndex; i < targetList.Count; i++)
        {
            if (resultIndex != i)
            {
                if (!targetList[i].Equals(Value))
                    break;
                
                list.Add(targetList[i]);
            }
        }
        
        return list;
    }

}
