/*
 * Moves a set of child content pieces together as one scrolling strip. Movement comes from two
 * sources: drag deltas forwarded by the pieces, and a constant per-second speed applied every
 * frame. Awake collects the pieces, shows at most the first three and records the first piece's
 * starting Y. Drag scales each delta, moves every piece and keeps a piece active only while its Y
 * lies within ±1000. Once the last piece climbs above 1000, every piece is shifted back so the
 * first returns to its recorded start, which lets a constant upward speed loop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollingPanel : MonoBehaviour
{
    [SerializeField]
    private List<UIScrollingPanelContent> _contentPieces = new List<UIScrollingPanelContent>();
    [SerializeField]
    private Vector2 dragScale = Vector2.one;
    [SerializeField]
    private Vector2 movingSpeed = Vector2.zero;

    private Vector2 _currentMovingSpeed = Vector2.zero;
    private float _fistPieceStartY;

    private void Awake()
    {
        // The children are only searched when no pieces were assigned in the inspector.
        if (_contentPieces.Count == 0)
        {
            TryFindPieces();
        }
        foreach (UIScrollingPanelContent piece in _contentPieces)
        {
            piece.gameObject.SetActive(false);
        }
        // At most three pieces start visible. Each later non-zero Drag recomputes visibility from
        // position.
        for (int i = 0; i < Mathf.Min(3, _contentPieces.Count); ++i)
        {
            _contentPieces[i].gameObject.SetActive(true);
        }
        if (_contentPieces.Count > 0)
        {
            // Reference height that the loop reset in Drag restores the first piece to.
            _fistPieceStartY = _contentPieces[0].Y;
        }
    }

    private void TryFindPieces()
    {
        _contentPieces.Clear();

        foreach (Transform child in transform)
        {
            UIScrollingPanelContent temppiece = child.GetComponent<UIScrollingPanelContent>();
            if (temppiece != null)
            {
                _contentPieces.Add(temppiece);
            }
        }

        // Sorts by local y, descending, so index 0 is the topmost piece and the last index the
        // lowest. Drag's reset relies on this order. Example: children at y 0, 200 and -200 sort
        // to 200, 0, -200.
        _contentPieces.Sort(delegate(UIScrollingPanelContent pc1, UIScrollingPanelContent pc2)
                                {
                                    return pc2.transform.localPosition.y.CompareTo(pc1.transform.localPosition.y);
                                }); 
    }

    public void Drag(Vector2 delta)
    {
        delta.x *= dragScale.x;
        delta.y *= dragScale.y;

        // Example: the first piece started at 500 and all pieces have risen by 1600, so the lowest
        // piece passes 1000. The first piece is now at 2100, so resetVector is (0, -1600) and the
        // strip returns to its starting layout.
        if (_contentPieces.Count > 0 && _contentPieces[_contentPieces.Count - 1].Y > 1000)
        {
            Vector2 resetVector = new Vector2(0, -(_contentPieces[0].Y - _fistPieceStartY));
            foreach (UIScrollingPanelContent piece in _contentPieces)
            {
                piece.Move(resetVector);
            }
        }

        // The reset check above runs even for a zero delta. This check only skips the move and the
        // visibility pass.
        if (MathfUtils.IsZero(delta.x) && MathfUtils.IsZero(delta.y))
        {
            return;
        }
        
        // move pieces and decide which one will be inactive 
        foreach (UIScrollingPanelContent piece in _contentPieces)
        {
            piece.Move(delta);
            piece.gameObject.SetActive(piece.Y >= -1000 && piece.Y <= 1000);
        }
    }

    private void Update()
    {
        // Speed is per second, so it is scaled by the frame time. With movingSpeed zero, Drag
        // receives a zero delta and only the reset check runs.
        _currentMovingSpeed.x = movingSpeed.x * Time.deltaTime;
        _currentMovingSpeed.y = movingSpeed.y * Time.deltaTime;
        Drag(_currentMovingSpeed);
    }
}
