/*
 * Constrains the drag of one of a kicker's four axis handles and spreads the change over the other
 * three. Each handle sits on one local axis: sibling 0 on negative x, 1 on positive y, 2 on
 * positive x and 3 on negative y. OnBeginDrag records startPoint. Each OnDrag then moves the
 * handle to the pointer and calls UpdateKickerVectors, which snaps it back onto its axis and
 * clamps it between minValue and a limit built from stamina, the other handles' slack and
 * BorderValue. It passes a third of the length change to updateOtherVectors, which shrinks or
 * grows the other handles, and then the grid cells and the polygon are refreshed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Unity adds a MeshCollider along with this component, because pointer drag events on scene
/// objects come from a physics raycast, and that raycast needs a collider.
/// </summary>
[RequireComponent(typeof(MeshCollider))]
public class GizmosController : MonoBehaviour, IDragHandler, IBeginDragHandler
{
    
    private Vector3 screenPoint;
    private Vector3 offset;
    private KickerInMatch thisKicker;
    /// <summary>
    /// Smallest distance a handle keeps from the local origin along its axis. Handles are clamped
    /// to ±50, and shrink slack is measured down to this value.
    /// </summary>
    private float minValue = 50f;
    /// <summary>
    /// Local position that the current drag step is measured from. It is set on drag start and
    /// replaced with the clamped position after every update.
    /// </summary>
    private Vector3 startPoint;
    /// <summary>
    /// The kicker's first four Points, indexed the same way as each handle's sibling index.
    /// </summary>
    private GameObject[] points;
    /// <summary>
    /// Upper bound on a handle's distance from the origin: four stamina lengths less three handles
    /// held at minValue. It is recomputed on every UpdateKickerVectors call.
    /// </summary>
    private float absoluteMaxValue;
    /// <summary>
    /// Farthest distance from the origin this handle may reach. The other handles read it through
    /// GetComponent when they compute border slack.
    /// </summary>
    public float BorderValue;
    private void Awake()
    {
        // The handle must be a grandchild of the KickerInMatch object. If the component is
        // missing, thisKicker is null and the next line throws.
        thisKicker = transform.parent.parent.gameObject.GetComponent<KickerInMatch>();
        points = new[]{thisKicker.Points[0],thisKicker.Points[1],thisKicker.Points[2],thisKicker.Points[3]};
        
    }

    void Start()
    {
       
    }

    /// <summary>
    /// For every handle except the dragged one, returns how far it can still move toward the origin
    /// before it reaches minValue. The dragged index stays 0, so sums cover only the other three. A
    /// handle counts as an x-axis handle when its rounded x is nonzero; otherwise its y is used.
    /// Example: x = -200 gives |-200 + 50| = 150, and y = 120 gives |120 - 50| = 70.
    /// </summary>
    float[] calcLeftValueTillMinimumPerVector(int indexOfChangingVector)
    {
        float[] leftvalues = new float[4];
        
        for(int i = 0; i < points.Length; i++)
        {
            
            if(i != indexOfChangingVector)
            {
                
                if(Mathf.Round(points[i].transform.localPosition.x) != 0)
                {
                    if(points[i].transform.localPosition.x <= -minValue)
                    {
                        leftvalues[i] = (points[i].transform.localPosition.x + minValue); 
                        leftvalues[i] = Mathf.Abs(leftvalues[i]);
                    }
                    
                    else
                    {
                         leftvalues[i] = (points[i].transform.localPosition.x - minValue); 
                         leftvalues[i] = Mathf.Abs(leftvalues[i]);
                    }
                }
                
                
                else
                {
                    if(points[i].transform.localPosition.y <= -minValue)
                    {
                        leftvalues[i] = (points[i].transform.localPosition.y + minValue); 
                        leftvalues[i] = Mathf.Abs(leftvalues[i]);
                    }
                    
                    else
                    {
                        leftvalues[i] = (points[i].transform.localPosition.y - minValue); 
                        leftvalues[i] = Mathf.Abs(leftvalues[i]);
                        
                    }
                }
                
            }
        }
        
        return leftvalues;
    }


    /// <summary>
    /// For every handle except the dragged one, returns how far it can still move away from the
    /// origin before it reaches its own BorderValue, floored at 0. The axis is chosen the same way
    /// as in calcLeftValueTillMinimumPerVector. Example: BorderValue 300 with x = -200 gives 300 +
    /// (-200) = 100, while y = 320 gives -20, which is stored as 0.
    /// </summary>
    float[] calcLeftValueTillBorderPerVector(int indexOfChangingVector)
    {
        float[] leftvalues = new float[4];
        
        for(int i = 0; i < points.Length; i++)
        {
            if(i != indexOfChangingVector)
            {
                // X BORDER
                if(Mathf.Round(points[i].transform.localPosition.x) != 0)
                {
                    if(points[i].transform.localPosition.x <= -minValue)
                    {
                        leftvalues[i] = (points[i].GetComponent<GizmosController>().BorderValue + points[i].transform.localPosition.x); 
                    }
                    
                    else
                    {
                         leftvalues[i] = (points[i].GetComponent<GizmosController>().BorderValue - points[i].transform.localPosition.x); 
                    }
                }
                
                //Y BORDER
                else
                {
                    if(points[i].transform.localPosition.y <= -minValue)
                    {
                        leftvalues[i] = (points[i].GetComponent<GizmosController>().BorderValue + points[i].transform.localPosition.y); 
                    }
                    
                    else
                    {
                        leftvalues[i] = (points[i].GetComponent<GizmosController>().BorderValue - points[i].transform.localPosition.y); 
                    }
                }

                if(leftvalues[i] < 0)
                {
                    leftvalues[i] = 0;
                }
                
            }
        }
        
        return leftvalues;
    }


    /// <summary>
    /// Moves the three handles other than indexOfChangingVector by reduceValue each: a positive
    /// value moves them toward the origin, a negative one moves them outward. maxValues holds each
    /// handle's shrink slack. The handles are sorted so the ones with the least room are handled
    /// first, and whatever a capped handle cannot take is added to the shares of the handles after
    /// it.
    /// </summary>
    void updateOtherVectors(int indexOfChangingVector, float reduceValue,float[] maxValues)
    {
        float[] newValues = new float[4];
        float[] borderValues = new float[3];
        // Dropping the dragged index leaves three entries aligned with updatedPoints below.
        maxValues = maxValues.Where((val, idx) => idx != indexOfChangingVector).ToArray();
        var maxValuesUpdated = maxValues;
        var updatedPoints = points.Where((val, idx) => idx != indexOfChangingVector).ToArray();


        if(reduceValue >= 0)
        {
            // Array.Sort(keys, items) reorders updatedPoints in step with the ascending shrink
            // slack.
            System.Array.Sort(maxValuesUpdated, updatedPoints);
        }

        else
        {
            // For outward moves the border slack of each other handle becomes the sort key
            // instead.
            borderValues = calcLeftValueTillBorderPerVector(indexOfChangingVector);
            borderValues = borderValues.Where((val, idx) => idx != indexOfChangingVector).ToArray();
            System.Array.Sort(borderValues, updatedPoints);

           
        }
        
        
        

        for(int i = 0; i < maxValuesUpdated.Length; i++)
        {
            
            // A handle that cannot shrink by the full share is set to its slack, and the shortfall
            // is spread over the handles still to come. Example: reduceValue 30 with slack [10,
            // 40, 60]. The first handle takes 10 and reduceValue becomes 30 + 20/2 = 40; the next
            // two take 40 each, so the total of 90 still equals 3 × 30.
            if(reduceValue > maxValuesUpdated[i])
            {   
                newValues[i] = maxValuesUpdated[i];
                reduceValue = reduceValue + ((reduceValue - maxValuesUpdated[i])/(maxValuesUpdated.Length - (i+1)));
            }
            
            else if(reduceValue < 0 && Mathf.Round(updatedPoints[i].transform.localPosition.x) != 0 && Mathf.Abs(reduceValue) + Mathf.Abs(updatedPoints[i].transform.localPosition.x) > updatedPoints[i].GetComponent<GizmosController>().BorderValue)
            {
                // An outward move that would carry an x-axis handle past its BorderValue stops at
                // its border slack. For the first two handles the excess is added, as a larger
                // negative value, to the ones after. Example: reduceValue -30 and slack 10 give
                // newValue -10 and reduceValue -30 - 20/2 = -40.
                newValues[i] = -(borderValues[i]);
                if(i < 2)
                {
                    reduceValue = reduceValue - ((Mathf.Abs(reduceValue) - Mathf.Abs(newValues[i]))/(maxValuesUpdated.Length - (i+1)));
                }
                
            }

            else if(reduceValue < 0 && Mathf.Round(updatedPoints[i].transform.localPosition.y) != 0 && Mathf.Abs(reduceValue) + Mathf.Abs(updatedPoints[i].transform.localPosition.y) > updatedPoints[i].GetComponent<GizmosController>().BorderValue)
            {
                // Same border cap, for a handle on the y axis.
                newValues[i] = -(borderValues[i]);
                if(i < 2)
                {
                    reduceValue = reduceValue - ((Mathf.Abs(reduceValue) - Mathf.Abs(newValues[i]))/(maxValuesUpdated.Length - (i+1)));
                }
            }

            else
            {
                // A handle within its limits takes the current share unchanged.
                newValues[i] = reduceValue;
            }

        }

        // Applies the amounts. Subtracting moves a positive-side handle toward the origin by
        // newValue. Negating first makes a handle at or beyond -minValue move the same way, so a
        // positive amount shrinks its distance and a negative amount grows it.
        for(int i = 0; i < updatedPoints.Length; i++)
        {
            if(Mathf.Round(updatedPoints[i].transform.localPosition.x) != 0)
            {
                if(Mathf.Round(updatedPoints[i].transform.localPosition.x) <= -minValue)
                {
                    newValues[i] = newValues[i] * -1;
                    
                }
                    updatedPoints[i].transform.localPosition = new Vector3(updatedPoints[i].transform.localPosition.x - newValues[i], updatedPoints[i].transform.localPosition.y, updatedPoints[i].transform.localPosition.z);
            }
            
            else
            {
                if(Mathf.Round(updatedPoints[i].transform.localPosition.y) <= -minValue)
                {
                     newValues[i] = newValues[i] * -1;
                }
                    updatedPoints[i].transform.localPosition = new Vector3(updatedPoints[i].transform.localPosition.x, updatedPoints[i].transform.localPosition.y - newValues[i], updatedPoints[i].transform.localPosition.z);
            }
            
           
        }
        
    }

    /// <summary>
    /// Clamps the handle at newPosition to its axis and limits, then rebalances the other handles.
    /// The axis and sign come from this handle's sibling index, which must match its slot in
    /// points. The pointer coordinate is accepted when it lies between minValue and
    /// min(Possiblemax, absoluteMaxValue), and any inward step fits the others' border slack.
    /// Otherwise the handle snaps to whichever limit was crossed. The reduceValue passed on is a
    /// third of the change in distance from the origin.
    /// </summary>
    public void UpdateKickerVectors(Vector3 oldPosition,Transform newPosition)
    {
        startPoint = oldPosition;

        float currentx = newPosition.localPosition.x;
        float currenty = newPosition.localPosition.y;

        // Stamina is scaled to a length, with 100 mapping to 350 and a floor of 175. Example:
        // stamina 80 gives 280, and absoluteMaxValue becomes 280 × 4 - 50 × 3 = 970.
        float staminaValue = thisKicker.Kicker.Stamina;

        staminaValue = staminaValue/100;

        staminaValue = 350*staminaValue;

        if(staminaValue < 175)
        {
            staminaValue = 175;
        }

        absoluteMaxValue = ((staminaValue*4)-(minValue*3));

        float Possiblemax = 0; 
        float Possiblemin = 0;
        float[] leftvalues = new float[4];
        float[] maxValueValues = new float[4];
        
        float valueToReduce = 0;

        switch(transform.GetSiblingIndex())
        {
            
            case 0:

                leftvalues = calcLeftValueTillMinimumPerVector(0);
                maxValueValues = calcLeftValueTillBorderPerVector(0);

                // Possiblemax is how far out this handle can go if every other handle shrinks to
                // minValue, capped by BorderValue. Possiblemin is how far in it can go before the
                // others reach their borders. Example: startPoint.x -200 with shrink slack summing
                // to 150 gives Possiblemax |-350| = 350 before the cap.
                Possiblemax = Mathf.Min(Mathf.Abs(startPoint.x-leftvalues.Sum()), BorderValue);
                Possiblemin = startPoint.x + maxValueValues.Sum();
                valueToReduce = maxValueValues.Sum();
                // The pointer is accepted when it stays beyond -minValue and inside the outer
                // limit, and either moves outward or moves inward no more than the others can
                // absorb. y is zeroed to keep the handle on its axis. Example: moving from -200 to
                // -260 gives reduceValue = -(200 - 260)/3 = 20, so each other handle shrinks by
                // 20; break then skips the clamps below.
                if(currentx <= -minValue && Mathf.Abs(currentx) < Mathf.Min(Possiblemax, absoluteMaxValue))
                {
                    
                    if(Mathf.Abs(startPoint.x - currentx) <= valueToReduce || currentx < startPoint.x)
                    {
                        
                        newPosition.localPosition = new Vector3(currentx, 0, newPosition.localPosition.z);
                        float reduceValue = -(Mathf.Abs(startPoint.x) - Mathf.Abs(currentx))/3;
                        updateOtherVectors(0,reduceValue, leftvalues);
                        break;
                        
                    }
                }
                
                
                // An inward step larger than the border slack snaps to Possiblemin, provided that
                // point still lies beyond -minValue.
                if(Mathf.Abs(startPoint.x - currentx) > valueToReduce && currentx > startPoint.x && Possiblemin < -minValue)
                {
                    newPosition.localPosition = new Vector3(Possiblemin, 0, newPosition.localPosition.z);
                    float reduceValue = -(Mathf.Abs(startPoint.x) + Possiblemin) / 3;
                    updateOtherVectors(0,reduceValue, leftvalues);
                }
                
                else if(currentx > -minValue)
                {
                    // Crossing -minValue snaps the handle to -minValue.
                    newPosition.localPosition = new Vector3(-minValue, 0, newPosition.localPosition.z);
                    float reduceValue = -(Mathf.Abs(startPoint.x) - minValue) / 3;
                    updateOtherVectors(0,reduceValue, leftvalues);
                }

                else if(Mathf.Abs(currentx) >= Mathf.Min(Possiblemax,absoluteMaxValue))
                {
                    // Past the outer limit, the handle stops at the smaller of Possiblemax and
                    // absoluteMaxValue.
                    newPosition.localPosition = new Vector3(-Mathf.Min(Possiblemax,absoluteMaxValue), 0, newPosition.localPosition.z);
                    float reduceValue = -(Mathf.Abs(startPoint.x) - Mathf.Min(Possiblemax,absoluteMaxValue)) / 3;
                    updateOtherVectors(0,reduceValue, leftvalues);
                }
                break;
                
            case 1:

                leftvalues = calcLeftValueTillMinimumPerVector(1);
                maxValueValues = calcLeftValueTillBorderPerVector(1);

                // Positive y mirrors case 0 with the signs flipped: the others' shrink slack
                // pushes Possiblemax up, and Possiblemin lies below startPoint.y.
                Possiblemax = Mathf.Min(Mathf.Abs(startPoint.y+leftvalues.Sum()), BorderValue);
                Possiblemin = startPoint.y - maxValueValues.Sum();
                valueToReduce = maxValueValues.Sum();

                if(currenty >= minValue && Mathf.Abs(currenty) < Mathf.Min(Possiblemax, absoluteMaxValue))
                {
                   
                    if(Mathf.Abs(startPoint.y - currenty) <= valueToReduce || currenty > startPoint.y)
                    {
                        newPosition.localPosition = new Vector3(0, currenty, newPosition.localPosition.z);
                        float reduceValue = -(Mathf.Abs(startPoint.y) - Mathf.Abs(currenty))  / 3;
                        updateOtherVectors(1,reduceValue, leftvalues);
                        break;
                        
                    }
                }
                
                if(Mathf.Abs(startPoint.y - currenty) > valueToReduce && currenty < startPoint.y && Possiblemin > minValue)
                {
                    newPosition.localPosition = new Vector3(0, Possiblemin, newPosition.localPosition.z);
                    float reduceValue = -(Mathf.Abs(startPoint.y) - Possiblemin) / 3;
                    updateOtherVectors(1,reduceValue, leftvalues);
                }
                
                else if(currenty < minValue)
                {
                    newPosition.localPosition = new Vector3(0, minValue, newPosition.localPosition.z);
                    float reduceValue = -(Mathf.Abs(startPoint.y) - minValue) / 3;
                    updateOtherVectors(1,reduceValue, leftvalues);
                }
                
                else if(Mathf.Abs(currenty) >= Mathf.Min(Possiblemax,absoluteMaxValue))
                {
                    newPosition.localPosition = new Vector3(0, Mathf.Min(Possiblemax,absoluteMaxValue), newPosition.localPosition.z);
                    float reduceValue = -(Mathf.Abs(startPoint.y) - Mathf.Min(Possiblemax,absoluteMaxValue)) / 3;
                    updateOtherVectors(1,reduceValue, leftvalues);
                }
                break;

            case 2:
                leftvalues = calcLeftValueTillMinimumPerVector(2);
                maxValueValues = calcLeftValueTillBorderPerVector(2);

                Possiblemax = Mathf.Min(Mathf.Abs(startPoint.x+leftvalues.Sum()), BorderValue);
                Possiblemin = startPoint.x - maxValueValues.Sum();
                valueToReduce = maxValueValues.Sum();
                // E.g when Startpoint = 150, my MAximum possible would be 200, because i can not get lower, when my value entered = 100, i get the -1/3rd of the difference,
                // i do not need to minus the added value of 50, because the thresh holding it something else
                if(currentx >= minValue && Mathf.Abs(currentx) < Mathf.Min(Possiblemax, absoluteMaxValue))
                {
                    
                    if(Mathf.Abs(startPoint.x - currentx) <= valueToReduce || currentx > startPoint.x)
                    {
                        newPosition.localPosition = new Vector3(currentx, 0, newPosition.localPosition.z);
                        float reduceValue = -(Mathf.Abs(startPoint.x) - Mathf.Abs(currentx))  / 3;
                        updateOtherVectors(2,reduceValue, leftvalues);
                        break;
                        
                    }
                }
                
                if(Mathf.Abs(startPoint.x - currentx) > valueToReduce && currentx < startPoint.x && Possiblemin > minValue)
                {
                    newPosition.localPosition = new Vector3(Possiblemin, 0, newPosition.localPosition.z);
                    float reduceValue = -(Mathf.Abs(startPoint.x) - Possiblemin) / 3;
                    updateOtherVectors(2,reduceValue, leftvalues);
                }
                
                else if(currentx < minValue)
                {
                    newPosition.localPosition = new Vector3(minValue, 0, newPosition.localPosition.z);
                    float reduceValue = -(Mathf.Abs(startPoint.x) - minValue) / 3;
                    updateOtherVectors(2,reduceValue, leftvalues);
                }

                else if(Mathf.Abs(currentx) >= Mathf.Min(Possiblemax,absoluteMaxValue))
                {
                    newPosition.localPosition = new Vector3(Mathf.Min(Possiblemax,absoluteMaxValue), 0, newPosition.localPosition.z);
                    float reduceValue = -(Mathf.Abs(startPoint.x) - Mathf.Min(Possiblemax,absoluteMaxValue)) / 3;
                    updateOtherVectors(2,reduceValue, leftvalues);
                }

                
                else
                {
                    // Reached when the pointer is between the limits but steps inward further than
                    // the slack allows, while Possiblemin is at or below minValue. The state is
                    // logged and the other handles are not moved.
                    Debug.Log("<color=red>Dont know what to do</color>");
                    Debug.Log("MaxReduce : " + valueToReduce);
                    Debug.Log("StartPoint : " + startPoint + " This position: " + transform.localPosition);
                    Debug.Log("Currentx: " + currentx + " Currenty: " + currenty);
                    Debug.Log("PossibleMIn : " + Possiblemin + " PossibleMax: " + Possiblemax + " AbsoluteMAx: " + absoluteMaxValue);
                }
                break;

            case 3:

                leftvalues = calcLeftValueTillMinimumPerVector(3);
                maxValueValues = calcLeftValueTillBorderPerVector(3);

                // Negative y mirrors case 0 on the y axis.
                Possiblemax = Mathf.Min(Mathf.Abs(startPoint.y-leftvalues.Sum()), BorderValue);
                Possiblemin = startPoint.y + maxValueValues.Sum();
                valueToReduce = maxValueValues.Sum();
                
                if(currenty <= -minValue && Mathf.Abs(currenty) < Mathf.Min(Possiblemax, absoluteMaxValue))
                {
                    if(Mathf.Abs(startPoint.y - currenty) <= valueToReduce || currenty < startPoint.y)
                    {
                        newPosition.localPosition = new Vector3(0, currenty, newPosition.localPosition.z);
                        float reduceValue = -(Mathf.Abs(startPoint.y) - Mathf.Abs(currenty))  / 3;
                        updateOtherVectors(3,reduceValue, leftvalues);
                        break;
                    }
                }
                
                
                if(Mathf.Abs(startPoint.y - currenty) > valueToReduce && currenty > startPoint.y && Possiblemin < -minValue)
                {
                    newPosition.localPosition = new Vector3(0, Possiblemin, newPosition.localPosition.z);
                    float reduceValue = -(Mathf.Abs(startPoint.y) + Possiblemin) / 3;
                    updateOtherVectors(3,reduceValue, leftvalues);
                }
                
                else if(currenty > -minValue)
                {
                    newPosition.localPosition = new Vector3(0, -minValue, newPosition.localPosition.z);
                    float reduceValue = -(Mathf.Abs(startPoint.y) - minValue) / 3;
                    updateOtherVectors(3,reduceValue, leftvalues);
                }

                else if(Mathf.Abs(currenty) >= Mathf.Min(Possiblemax,absoluteMaxValue))
                {
                    newPosition.localPosition = new Vector3(0, -Mathf.Min(Possiblemax,absoluteMaxValue), newPosition.localPosition.z);
                    float reduceValue = -(Mathf.Abs(startPoint.y) - Mathf.Min(Possiblemax,absoluteMaxValue)) / 3;
                    updateOtherVectors(3,reduceValue, leftvalues);
                }
                break;
            
        }

        // After any case, the kicker's grid cells and polygon are rebuilt from the handle
        // positions. startPoint then takes the clamped position, so the next drag event measures
        // from it.
        var matchFeedGuiProcessor = SMUtils.Select<MatchLiveFeedGUIProcessor>();

        matchFeedGuiProcessor.Owner.GUIRef.GridScript.UpdateGridCells(thisKicker, thisKicker.Polygon.GetComponent<PolygonGenerator>());

        thisKicker.Polygon.GetComponent<PolygonGenerator>().UpdatePolygon();

        startPoint = newPosition.localPosition;
    }

    /// <summary>
    /// Only a selected kicker's handles move. The pointer becomes a world point 100 units in front
    /// of the camera, and UpdateKickerVectors then projects it back onto the handle's axis in local
    /// space.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if(!transform.parent.parent.gameObject.GetComponent<KickerInMatch>().isSelected)
        {
            return;
        }
        transform.position = GUIManager.Instance.RefLib.MainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100));
        UpdateKickerVectors(startPoint, transform);
        
    }

    /// <summary>
    /// Records the reference position for the first OnDrag of this gesture.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if(!transform.parent.parent.gameObject.GetComponent<KickerInMatch>().isSelected)
        {
            return;
        }
        startPoint = transform.localPosition;
        
    }
}
