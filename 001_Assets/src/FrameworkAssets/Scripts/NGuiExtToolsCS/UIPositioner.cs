/*
 * Moves this object to named targets. GetPosition looks a name up in Targets and adds that
 * target's local position to the local position of the parent, or of the grandparent when
 * ParentIsScaler is set. RestrictPosition copies only the enabled axes into the current position,
 * dividing by the parent's scale when RelativeParent is off. SetToPosition applies the result at
 * once, while TweenToPosition animates to it over 0.3 seconds. An empty or unknown name resolves
 * to the zero vector.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPositioner : MonoBehaviour
{
    [SerializeField]
    private bool RelativeParent = true;
    [SerializeField]
    private bool ParentIsScaler = false;
    [SerializeField]
    private bool ChangePosX = true;
    [SerializeField]
    private bool ChangePosY = true;
    [SerializeField]
    private bool ChangePosZ = false;
    [SerializeField]
    private string StartPosition = null;

    [SerializeField]
    private List<PositionTarget> Targets = new List<PositionTarget>();

    void Start()
    {
        SetToPosition( StartPosition );
    }

    public Vector3 SetToPosition( string positionName = null )
    {
        Vector3 position = GetPosition( positionName );

        Vector3 posNew = RestrictPosition( position );
        this.transform.localPosition = posNew;

        return posNew;
    }

    public Vector3 TweenToPosition( string positionName = null )
    {
        // An existing tweener is disabled and destroyed first, so a tween still running does not
        // compete with the new one.
        UITweener uiTweener = this.gameObject.GetComponent<UITweener>();

        if( uiTweener != null )
        {
            uiTweener.enabled = false;
            Destroy( uiTweener );
        }

        Vector3 position = GetPosition( positionName );

        Vector3 posNew = RestrictPosition( position );
        TweenPosition tp = TweenPosition.Begin( this.gameObject, 0.3f, posNew );
        tp.onFinished = Destroy;

        return posNew;
    }

    private Vector3 RestrictPosition( Vector3 posNew )
    {
        Vector3 posOriginal = this.transform.localPosition;

        if( this.ChangePosX )
        {
            // For example, with RelativeParent off and a parent x scale of 2, a target x of 100 is
            // stored as 50. Axes that are turned off keep the current value.
            posOriginal.x = posNew.x / ( this.RelativeParent ? 1f : this.transform.parent.localScale.x );
        }
        if( this.ChangePosY )
        {
            posOriginal.y = posNew.y / ( this.RelativeParent ? 1f : this.transform.parent.localScale.y );
        }
        if( this.ChangePosZ )
        {
            posOriginal.z = posNew.z / ( this.RelativeParent ? 1f : this.transform.parent.localScale.z );
        }

        return posOriginal;
    }

    public Vector3 GetPosition( string positionName = null )
    {
        if( string.IsNullOrEmpty( positionName ) )
        {
            return Vector3.zero;
        }

        foreach( PositionTarget positionTarget in this.Targets )
        {
            // The first entry with a matching name wins; later duplicates are never reached.
            if( positionTarget.Name.Equals( positionName ) )
            {
                Vector3 posOrigParent = this.ParentIsScaler ? this.transform.parent.parent.localPosition : this.transform.parent.localPosition;

                if( this.RelativeParent )
                {
                    return posOrigParent + positionTarget.Target.localPosition;
                }
                else
                {
                    return positionTarget.Target.localPosition + posOrigParent;
                }
            }
        }

        return Vector3.zero;
    }
}

/// <summary>
/// The serializable pair of a lookup name and a transform that UIPositioner's Targets list holds;
/// both are set in the inspector and read-only in code.
/// </summary>
[System.Serializable]
public class PositionTarget
{
    [SerializeField]
    private string name = string.Empty;
    [SerializeField]
    private Transform target = null;

    public string Name
    {
        get { return name; }
    }

    public Transform Target
    {
        get { return target; }
    }
}
