/*
 * Shows one timeline marker: time and description labels copied from its string fields, plus hover
 * handling that writes its detail and comment into Text fields that all markers share. When it is
 * nested under another marker, it hides that parent's time label while its own time label shows.
 * When the pointer leaves, it restores the parent's time label and the parent's text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TimelineNotch : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string time;
    public string description;
    public string detailed;
    public string comment;
    public Text timeText;
    public Text descriptionText;
    public Text detailText;
    public Text commentText;


    /// <summary>
    /// Copies the strings once, so values filled in right after instantiation in the same frame are
    /// picked up, but later changes do not show.
    /// </summary>
    void Start()
    {
        timeText.text = time;
        descriptionText.text = description;
    }

    void Update()
    {
        // Runs every frame, so the parent's time label is hidden again whenever this notch's time
        // label is active.
        TimelineNotch parentNotch = transform.parent.GetComponent<TimelineNotch>();
        //basically if it has a bigger notch behind it, only show the smaller first thing
        if (parentNotch != null && timeText.IsActive() && parentNotch.timeText.gameObject.activeSelf)
        {
            //if part of a group, have the group text not show
            parentNotch.timeText.gameObject.SetActive(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering shows this notch's own labels and puts its detail and comment into the shared
        // fields.
        timeText.gameObject.SetActive(true);
        descriptionText.gameObject.SetActive(true);
        detailText.text = detailed;
        commentText.text = comment;
        TimelineNotch parentNotch = transform.parent.GetComponent<TimelineNotch>();
        if(parentNotch != null) parentNotch.timeText.gameObject.SetActive(false);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        timeText.gameObject.SetActive(false);
        descriptionText.gameObject.SetActive(false);
        detailText.text = "";
        commentText.text = "";
        TimelineNotch parentNotch = transform.parent.GetComponent<TimelineNotch>();
        if (parentNotch != null)
        {
            parentNotch.timeText.gameObject.SetActive(true);
            // Leaving a subnotch puts the enclosing group's detail and comment back instead of
            // leaving the shared fields blank.
            detailText.text = parentNotch.detailed;
            commentText.text = parentNotch.comment;
        }
    }


    
}
