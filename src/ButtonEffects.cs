/*
 * Gives a UI element tweened feedback: it grows to 1.1× on hover, returns to 1× on exit and
 * shrinks to 0.9× on click, each over 0.2 s.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

public class ButtonEffects : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler,IPointerClickHandler
{
    public GameObject speaker;
    void Start()
    {
        
    }
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        transform.DOScale(1.1f, 0.2f);
        if (speaker != null)
        {
            // Slides the optional speaker vertically to this button's world height.
            speaker.transform.DOMoveY(transform.position.y, 0.3f);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.DOScale(1f, 0.2f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        transform.DOScale(0.9f, 0.2f);
        
    }
    
    void Update()
    {
        
    }
}
