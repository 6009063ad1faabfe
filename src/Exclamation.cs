/*
 * Shows or hides a marker by invoking enable_events or disable_events when a condition flips. The
 * condition is whether the level has enough resources for the object's current stage, whether the
 * road from the nearest waypoint to waypoint 0 has no danger, or neither, in which case activate
 * shows the marker once. Start invokes disable_events after 0.1 s, and Update does nothing until
 * then. single_time_show_switcher records whether the marker is shown, so each event fires only on
 * a change.
 */
using System.Collections.Generic;
using UnityEngine;

namespace game
{
public class Exclamation : MonoBehaviour
{
    public bool path_monitoring;
    public bool resource_monitoring = true;
    public bool active = true;
    private CUniversalObject uni_object;
    private List<int> path;

    public UnityEngine.Events.UnityEvent enable_events;
    public UnityEngine.Events.UnityEvent disable_events;

    private bool start_pause = true;
    private bool single_time_show_switcher;
    private int place_pos;

    private void Start()
    {
        uni_object = gameObject.GetComponent<CUniversalObject>();
        // Only resource monitoring needs the CUniversalObject; a marker that watches only the path
        // works without one.
        if (!uni_object && resource_monitoring)
        {
            Destroy(this);
            return;
        }
        if (path_monitoring)
        {
            Vector3 halo_offset = new Vector3();
            if (CommonIncludes.getChildGameObject(gameObject, "offset_point"))
            {
                halo_offset = CommonIncludes.getChildGameObject(gameObject, "offset_point").transform.localPosition;
            }
            // The nearest waypoint to the object's position plus the local offset of offset_point,
            // if that child exists.
            place_pos = CWaypoins.Instance.getNearPoint(transform.position + halo_offset);
            path = CWaypoins.Instance.getPath(place_pos, 0);
            StartCoroutine(updatePath());
        }

        StartCoroutine(CommonIncludes.doAfterSeconds(0.1f, () =>
        {
            disable_events.Invoke();
            start_pause = false;
        }));
    }

    public void activate(bool b)
    {
        active = b;
        if (b)
        {
            // With neither monitor on, activate(true) shows the marker once and activate(false)
            // hides it only if it was shown.
            if (!resource_monitoring && !path_monitoring && !single_time_show_switcher)
            {
                enable_events.Invoke();
                single_time_show_switcher = true;
            } else
            {
                single_time_show_switcher = false;
            }
        } else
        {
            if (single_time_show_switcher)
            {
                disable_events.Invoke();
            }
            single_time_show_switcher = false;
        }
    }

    private void Update()
    {
        if (start_pause)
        {
            return;
        }
        if (active && (resource_monitoring || path_monitoring))
        {
            bool show_marker = false;
            if (resource_monitoring)
            {
                // A null current stage turns the marker off, and Update checks nothing more until
                // activate(true).
                Stage stage = uni_object.config.getCurrentStage();
                if (stage == null)
                {
                    activate(false);
                    return;
                }
                show_marker = CLevelController.Instance.EnoughResources(stage.Need.Resources);
            }
            // When both monitors are on, the path result alone decides, because it overwrites
            // show_marker.
            if (path_monitoring)
            {
                show_marker = CWaypoins.Instance.isRoadDangerIndex(path) == -1;
            }
            if (show_marker)
            {
                if (!single_time_show_switcher)
                {
                    single_time_show_switcher = true;
                    enable_events.Invoke();
                }               
            }  else
            {
                if (single_time_show_switcher)
                {
                    single_time_show_switcher = false;
                    disable_events.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Recomputes the path every 1.2–1.6 s. The loop ends once monitoring or active turns off, and
    /// activate does not restart it.
    /// </summary>
    private System.Collections.IEnumerator updatePath()
    {
        while (path_monitoring && active)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.2f, 1.6f));
            path = CWaypoins.Instance.getPath(place_pos, 0);
        }
    }

    /// <summary>
    /// Switches to resource-only monitoring, turns the marker back on and hides it.
    /// </summary>
    public void resetEvents()
    {
        active = true;
        resource_monitoring = true;
        path_monitoring = false;
        single_time_show_switcher = false;
        disable_events.Invoke();
    }
}
}
