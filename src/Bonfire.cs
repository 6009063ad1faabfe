/*
 * Runs a worker-powered fire on a CUniversalObject: while a worker is assigned, it lights a halo
 * and uses a 2D radar collider to hit one enemy every 0.1 s, and it charges resource_count of the
 * resource sprite each second. Update polls the object for its first worker and calls
 * enableRadar(true), which starts the searchTarget and consider coroutines and switches the halo
 * on. buttonPress is a toggle: with no worker it asks the object for one, and with a worker it
 * releases it. When the level can no longer pay, consider releases the worker through buttonPress,
 * and StopAllCoroutines there ends both loops.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace game
{
public class Bonfire: MonoBehaviour
{
    /// <summary>
    /// Amount of the resource sprite charged each second while the fire burns; consider also shows
    /// it negated as income text.
    /// </summary>
    public int resource_count = 1;
    /// <summary>
    /// Seconds between radar passes in searchTarget; each pass hits at most one enemy.
    /// </summary>
    private float wait_radar_cooldown = 0.1f;
    private CWorker worker;
    private CUniversalObject uni_object;
    private bool radar_enabled;
    public Collider2D radar;
    public SpriteRenderer radar_image;
    public Image button_image;
    public SpriteRenderer button_marker;
    public Sprite resource;
    /// <summary>
    /// Shared by every bonfire: found once by name under the level's darkness object, then cloned
    /// for each instance.
    /// </summary>
    private static GameObject fire_light_template = null;
    private GameObject fire_light;
    /// <summary>
    /// Set on the first enableRadar(true), so the radius bonus and the halo_big animation are
    /// applied only once, not on every relight.
    /// </summary>
    private bool first_time_enabled;

    /// <summary>
    /// Finds the fire_halo template on first use and instantiates a copy under the same parent, so
    /// each bonfire gets its own halo that can be switched on its own.
    /// </summary>
    private static GameObject createFireLight() {
        // Unity's bool check on an Object also treats a destroyed template as missing, so the
        // template is looked up again in that case.
        if (!fire_light_template)
        {
            var Darkness = CommonIncludes.getChildGameObject(CLevelController.Instance.gameObject, "darkness");
            fire_light_template = CommonIncludes.getChildGameObject(Darkness, "fire_halo");
        }
        return Instantiate(fire_light_template, fire_light_template.transform.parent);
        
    }

    private void Start()
    {
        uni_object = gameObject.GetComponent<CUniversalObject>();
        // Without a CUniversalObject there is no worker source, so the component removes itself
        // before Update or buttonPress can use the missing reference.
        if (!uni_object)
        {
            Destroy(this);
            return;
        }
        fire_light = createFireLight();
        fire_light.transform.position = transform.position;
        var rt = fire_light.GetComponent<RectTransform>();
        // The world position copied from the bonfire may bring a depth with it, so local z is
        // reset to 0 inside the halo's parent while x and y are kept.
        rt.localPosition = new Vector3(rt.localPosition.x, rt.localPosition.y, 0);

        // Only the depth changes; 2D physics overlap uses x and y, so the zone the radar covers
        // stays over the bonfire.
        radar.transform.position = new Vector3(radar.transform.position.x, radar.transform.position.y, 200);
    }

    /// <summary>
    /// Serves the UI button and consider. A getVMarkerState() above 0 counts as an open request, so
    /// repeated presses before a worker arrives do nothing.
    /// </summary>
    public void buttonPress()
    {
        if (worker == null)
        {      
            if (uni_object.getVMarkerState() > 0)
            {
                return;
            }
            uni_object.OnMouseUp();
            if (uni_object.getVMarkerState() > 0)
            {
                button_marker.enabled = true;
            }
            return;            
        }
        // Ends searchTarget and consider. radar_enabled is still true at this point, so the
        // enableRadar(false) below does not return early and the halo goes off.
        StopAllCoroutines();
        button_image.color = CommonIncludes.ConvertColor(160, 160, 160, 180);
        button_marker.enabled = true;
        enableRadar(false);
        uni_object.finishWorking(worker);
        worker = null;
        if (button_image.transform.parent.GetComponent<ButtonBubble>())
        {
            button_image.transform.parent.GetComponent<ButtonBubble>().Title = "add_worker";
        }
    }

    /// <summary>
    /// Polls only while the radar is off. Once a worker is found, worker is not refreshed until
    /// buttonPress turns the radar off and clears it.
    /// </summary>
    private void Update()
    {
        if (!radar_enabled)
        {
            worker = uni_object.getFirstWorker();
            if (worker)
            {
                enableRadar(true);
                button_marker.enabled = false;
                button_image.color = CommonIncludes.ConvertColor(255, 255, 255, 255);
                if (button_image.transform.parent.GetComponent<ButtonBubble>())
                {
                    button_image.transform.parent.GetComponent<ButtonBubble>().Title = "stop_working";
                }
            }
        }
    }

    /// <summary>
    /// Returns early when the state does not change, so the coroutines are never started twice. The
    /// halo is fetched by the type name Halo and switched through reflection on its enabled
    /// property.
    /// </summary>
    private void enableRadar(bool b) {
        if (radar_enabled == b)
        {
            return;
        }
        radar_enabled = b;
        Component halo = fire_light.GetComponent("Halo");
        if (radar_enabled)
        {
            StartCoroutine(searchTarget());
            StartCoroutine(consider());
            halo.GetType().GetProperty("enabled").SetValue(halo, true, null);
            // Guards the radius multiplication on the next line, which would compound if it were
            // repeated: a radius of 2 with a bonus of 1.5 becomes 3 on the first lighting and
            // would become 4.5 on a second one.
            if (!first_time_enabled)
            {
                first_time_enabled = true;
                (radar as CircleCollider2D).radius *= CInGameBonus.bonfire_radius;
                fire_light.GetComponent<Animator>().Play("halo_big");
            }
        } else
        {
            StopAllCoroutines();
            halo.GetType().GetProperty("enabled").SetValue(halo, false, null);

        }
    }

    /// <summary>
    /// Each pass hits the first free enemy for 1000 only while a worker is still set. The while
    /// condition ends the loop, but StopAllCoroutines usually ends it first.
    /// </summary>
    private System.Collections.IEnumerator searchTarget() {
        while (radar_enabled)
        {
            CEnemy target = getNextTarget();
            if (target != null && worker != null)
            {
                target.HitEnemy(1000);
            }
            yield return new WaitForSeconds(wait_radar_cooldown);
        }
    }

    /// <summary>
    /// Takes the enemies overlapping the radar, drops those whose isTargetSetted() is true, and
    /// returns the first one left, or null when none remain.
    /// </summary>
    private CEnemy getNextTarget()
    {
        List<CEnemy> enemies = CEnemyController.Instance.getEnemiesInZone(radar);
        enemies.RemoveAll(delegate (CEnemy e) {
            return e.isTargetSetted();
        });
        return enemies.Count > 0 ? enemies[0] : null;
    }

    /// <summary>
    /// Waits 1 s before the first charge. After that, EnoughAndConsiderPrice decides each second
    /// whether burning continues: with resource_count 1, the text shows -1 once per paid second
    /// until a check fails.
    /// </summary>
    private System.Collections.IEnumerator consider()
    {
        yield return new WaitForSeconds(1f);
        while (CLevelController.Instance.EnoughAndConsiderPrice(new ResourceList(resource, resource_count)))
        {
            CLevelController.Instance.showIncomeText(resource, -resource_count, transform.position, false);
            yield return new WaitForSeconds(1f);
        }
        
        // buttonPress with no worker would request a new one instead, so the release happens only
        // while a worker is assigned.
        if (worker)
        {
            buttonPress();
        }
    }
}
}
