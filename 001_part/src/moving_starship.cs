/*
 * Moves a starship each frame: in flight it travels straight ahead at intercept_speed, in orbit it
 * circles, and for dropships it handles landing on a gate and launching again.
 * PointShipAtDestination aims the ship at where the destination body will be. It uses GetTime,
 * CanIntercept and GetPlanetIntercept or GetMoonIntercept to search for an arrival time, then sets
 * intercept_speed so the ship reaches that point exactly at that time. Update counts elapsed
 * flight time and re-aims at the destination spaceport's light pillar once that time passes
 * intercept_time or max_time. LandStarship runs the Landing coroutine, or calls Land when the
 * object is inactive; Land snaps to the final landed pose, and LanuchStarship reverses both.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using VRTK;
using UnitySampleAssets.Vehicles.Car;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;

using DG.Tweening;
using Newtonsoft.Json.Linq;


public class moving_starship : MonoBehaviour {

    /// <summary>
    /// Set by ResetShipSpeedAndRate; tripled to give the flight speed when PointShipAtDestination
    /// is called without interception.
    /// </summary>
    public float base_move_rate;
    /// <summary>
    /// Stored by ResetShipSpeedAndRate and set to 1.75 by Update during warp stages outside
    /// interstellar space.
    /// </summary>
    public float acceleration_completed;
    /// <summary>
    /// Seconds the Landing coroutine takes to blend from the current pose to the landed pose.
    /// </summary>
    public float transitionDuration = 2.5f;

    public Starship starship_script_link;

    /// <summary>
    /// Point the ship was last aimed at: the predicted intercept point, or the raw destination when
    /// not intercepting.
    /// </summary>
    public Vector3 current_destination_position;

    /// <summary>
    /// Yaw rate in degrees per second while orbiting, where the sign sets the turn direction; Start
    /// resets it to -50, overriding any inspector value.
    /// </summary>
    public float orbitRate = -50;
    public float orbitSpeed;

    public bool advanced_flight_computer;

    public bool is_landed;

    /// <summary>
    /// Upper bound in seconds on a flight leg before Update re-aims, even when intercept_time is
    /// longer.
    /// </summary>
    public float max_time = 30.0f;

    /// <summary>
    /// Forward speed in units per second used by Update: either distance / intercept_time from
    /// PointShipAtDestination, or base_move_rate * 3.
    /// </summary>
    public float intercept_speed;
    /// <summary>
    /// Predicted seconds to reach the intercept point; 0 marks a plain course, which Update never
    /// re-aims.
    /// </summary>
    public float intercept_time;
    /// <summary>
    /// Seconds flown since the last PointShipAtDestination call, which resets it to 0.
    /// </summary>
    public float time;

    /// <summary>
    /// Handle of the running Landing coroutine, kept so Land and LanuchStarship can stop it.
    /// </summary>
    IEnumerator coroutine;

    // Use this for initialization
    void Start () {

        advanced_flight_computer = true;
        orbitRate = -50;
        orbitSpeed = 0.5f;
    }
	
	// Update is called once per frame
	void Update () {

        // Game mode 3 skips travel and orbit movement entirely; only dropship landing upkeep runs
        // for it.
        if (Globals.simulation_master.GetComponent<Simulation_Master>().game_mode != 3) {

            // Warp is handled in the else branch; all normal in-system movement happens here.
            if (starship_script_link.ship_status != Constants.ShipStatus.in_warp && starship_script_link.ship_status != Constants.ShipStatus.in_warp) {

                // if ship is not orbiting
                if (starship_script_link.is_orbiting == false) {

                    // if the ship has a dropship controller
                    if (starship_script_link.starship_render_object.GetComponent<DropshipElementController>() != null) {

                        // Only a dropship in flight mode moves; in any other mode it is held at
                        // the gate by the landing logic below.
                        if (starship_script_link.starship_render_object.GetComponent<DropshipElementController>().CurrentMode == DropshipModeTypes.FlightMode) {

                            // Straight-line motion along the facing set by transform.LookAt in
                            // PointShipAtDestination.
                            transform.position = transform.position + (transform.forward * Time.deltaTime * intercept_speed);

                            time += Time.deltaTime;

                            if (intercept_time != 0) {
                                // Once the predicted arrival time or the max_time cap has passed,
                                // a fresh intercept is computed; PointShipAtDestination resets
                                // time to 0, so this fires again only after the next leg runs out.
                                if (time > intercept_time || time > max_time) {
                                    // The target is the light pillar of the spaceport whose id is
                                    // stored on the current destination planetoid.
                                    this.PointShipAtDestination(Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].GetComponent<Planetoid>().spaceport_id].lightPillar.transform.position, true);
                                }
                            }
                        } else {
                            // if the game is paused, was triggered by the countdown panel completing and is not landed
                            if (Time.timeScale == 0 && is_landed == false) {

                                // Time.deltaTime is 0 while timeScale is 0, so the Landing
                                // coroutine cannot advance; Land completes the landing at once.
                                this.Land();
                            }
                            // if it's already landed, make sure that it should still be landed
                            else if (is_landed == true) {
                                // These values match the final pose Land sets; anything larger
                                // means the landed pose has changed, so Land restores it.
                                if (starship_script_link.starship_render_object.transform.localScale.x > 1.3f ||
                                    this.transform.localScale.x > 0.075f) {

                                    this.Land();
                                }
                            }
                        }
                    }
                    else {
                        // Ships without a dropship controller follow the same fly-and-re-aim logic
                        // as dropships in flight mode.
                        transform.position = transform.position + (transform.forward * Time.deltaTime * intercept_speed);

                        time += Time.deltaTime;

                        if (intercept_time != 0) {
                            if (time > intercept_time || time > max_time) {
                                this.PointShipAtDestination(Globals.simulation_master.GetComponent<Simulation_Master>().spaceport_manager_link.spaceports[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].GetComponent<Planetoid>().spaceport_id].lightPillar.transform.position, true);
                            }
                        }
                    }
                } else {
                    // Turning at orbitRate while moving forward at orbitSpeed traces a circle;
                    // with the Start values, 50 degrees per second is about 0.873 radians per
                    // second, giving a radius near 0.5 / 0.873 ≈ 0.57 units.
                    transform.Rotate(0, Time.deltaTime * orbitRate, 0);

                    transform.position = transform.position + (transform.forward * Time.deltaTime * orbitSpeed);
                }
			} else {                // handle movement for interstellar hyperspace jumps
                // Every warp stage except the one inside interstellar space sets
                // acceleration_completed to 1.75.
                if (starship_script_link.interstellar_leg_progress != Starship.starship_interstellar_flight_progress.in_interstellar_space ) {
                    acceleration_completed = 1.75f;
                }

                // Entering warp ends any orbit and moves the ship under the starship manager's
                // transform, so it no longer follows its previous parent.
                if (starship_script_link.is_orbiting == true) {
                    starship_script_link.is_orbiting = false;
                    starship_script_link.transform.parent = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.transform;
                }
            }
        }
        // handle behavior for sandbox game mode which does not have orbit/travel times
        else {

            // In this mode only dropships are handled, using the same pause-snap and pose-restore
            // rules as the normal mode.
            if (starship_script_link.starship_render_object.GetComponent<DropshipElementController>() != null) {
                if (starship_script_link.starship_render_object.GetComponent<DropshipElementController>().CurrentMode != DropshipModeTypes.FlightMode) {
                    
                    // if the game is paused, was triggered by the countdown panel completing and is not landed
                    if (Time.timeScale == 0 && is_landed == false) {

                        this.Land();
                    }
                    // if it's already landed, make sure that it should still be landed
                    else if (is_landed == true) {
                        if (starship_script_link.starship_render_object.transform.localScale.x > 1.3f ||
                            this.transform.localScale.x > 0.075f) {

                            this.Land();
                        }
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {
	}

    /// <summary>
    /// With intercept false, the ship faces the given point, flies at base_move_rate * 3 and is
    /// never re-aimed. With intercept true, only the height of the given position is used, and the
    /// body's future position is searched for in whole seconds.
    /// </summary>
    public void PointShipAtDestination(Vector3 new_destination_location, bool intercept) {
        
        if (intercept) {

            time = 0.0f;
            // The starting guess is the time needed to fly to where the target is now.
            intercept_time = GetTime(new_destination_location);

            // if the orbit body is a star then it's moving in a circle directly around the star
            if (Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].GetComponent<Planetoid>().parent_celestial_id].GetComponent<Star>() != null) {

                // The guess rises one second at a time until the ship could reach the predicted
                // point in less time. Example: a top speed of 20 gives 60 units per second, and a
                // target 300 units away gives 5 s. If the point predicted for 5 s is 360 away (6
                // s), the guess rises to 6. If that point is 330 away (5.5 s < 6), the loop stops.
                while (CanIntercept(GetPlanetIntercept(intercept_time, new_destination_location.y), intercept_time) == false) {
                    intercept_time += 1;
                }
                // The guess then drops while the point predicted for it is still reachable in one
                // second less; in the example, 5.5 s is not under 5, so 6 stays.
                while (CanIntercept(GetPlanetIntercept(intercept_time, new_destination_location.y), intercept_time-1) == true) {
                    intercept_time -= 1;
                }

                Vector3 intercept_location = GetPlanetIntercept(intercept_time, new_destination_location.y);

                // Speed is chosen so the ship covers the exact distance in intercept_time: 330 / 6
                // = 55 units per second in the example.
                intercept_speed = GetInterceptSpeed(intercept_location, intercept_time);
                this.current_destination_position = intercept_location;
                transform.LookAt(intercept_location);
            } else {

                // if the orbit body is a planet then it's moving in a circle around the orbited star
                // whilst the planet is moving in a circle around the star at the same time
                while (CanIntercept(GetMoonIntercept(intercept_time, new_destination_location.y), intercept_time) == false) {
                    // Same rise-then-fall search as the star case, using the two-orbit moon
                    // prediction.
                    intercept_time += 1;
                }
                while (CanIntercept(GetMoonIntercept(intercept_time, new_destination_location.y), intercept_time-1) == true) {
                    intercept_time -= 1;
                }

                Vector3 intercept_location = GetMoonIntercept(intercept_time, new_destination_location.y);

                intercept_speed = GetInterceptSpeed(intercept_location, intercept_time);
                this.current_destination_position = intercept_location;
                transform.LookAt(intercept_location);
            }

            
        } else {
            this.current_destination_position = new_destination_location;
            transform.LookAt(new_destination_location);

            intercept_speed = base_move_rate * 3;
            time = 0.0f;
            intercept_time = 0.0f;
        }
    }

    /// <summary>
    /// Distance divided by time gives the steady speed that arrives exactly when time runs out.
    /// </summary>
    float GetInterceptSpeed(Vector3 intercept_location, float time) {

        float Dist = Vector3.Distance(transform.position, intercept_location);
        return (Dist / time);
    }

    /// <summary>
    /// Seconds to fly straight to a point at three times the ship type's in-system top speed.
    /// </summary>
    float GetTime(Vector3 position) {
        float Dist = Vector3.Distance(transform.position, position);
        float speed = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.starship_types[starship_script_link.spaceship_type].star_system_top_speed * 3;
        return (Dist / speed);
    }

    /// <summary>
    /// Predicts the destination's position after time seconds as the sum of two circular orbits:
    /// the destination around its parent body, and that parent around the destination's transform
    /// parent. Each orbit advances by orbiting_speed, converted from degrees to radians, times
    /// time.
    /// </summary>
    Vector3 GetMoonIntercept(float time, float y) {

        Vector3 pastPosition = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].transform.position;
        Vector3 pastPosition2 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].GetComponent<Planetoid>().parent_celestial_id].transform.position;

        // Centre of the parent body's orbit, taken from the destination's transform parent and
        // treated as fixed.
        Vector3 futurePosition2 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].transform.parent.transform.position;

        float orbitalDistance = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].GetComponent<Planetoid>().orbiting_distance;

        float degreesPerSecond = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].GetComponent<Planetoid>().orbiting_speed * Mathf.Deg2Rad;

        // Current angle of the destination around its parent in the x-z plane, measured with
        // Atan2.
        float current_angle = Mathf.Atan2(pastPosition.z - pastPosition2.z, pastPosition.x - pastPosition2.x);

        // The negative sign makes the angle decrease over time, and the radius is the stored
        // orbiting_distance rather than the measured distance.
        float x = orbitalDistance * Mathf.Cos(current_angle + degreesPerSecond * -1 * time);
        float z = orbitalDistance * Mathf.Sin(current_angle + degreesPerSecond * -1 * time);

        float orbitalDistance2 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].GetComponent<Planetoid>().parent_celestial_id].GetComponent<Planetoid>().orbiting_distance;

        float degreesPerSecond2 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].GetComponent<Planetoid>().parent_celestial_id].GetComponent<Planetoid>().orbiting_speed * Mathf.Deg2Rad;

        float current_angle2 = Mathf.Atan2(pastPosition2.z - futurePosition2.z, pastPosition2.x - futurePosition2.x);

        float x2 = orbitalDistance2 * Mathf.Cos(current_angle2 + degreesPerSecond2 * -1 * time);
        float z2 = orbitalDistance2 * Mathf.Sin(current_angle2 + degreesPerSecond2 * -1 * time);

        // The height comes from y, not from either body.
        Vector3 intercept = new Vector3(futurePosition2.x + x2 + x, y, futurePosition2.z + z2 + z);

        return intercept;
    }

    /// <summary>
    /// Single-orbit prediction for a body circling a star. The result is the parent position plus a
    /// point on a circle of radius orbiting_distance, whose angle is the current angle minus
    /// orbiting_speed * time. Example: at angle 0, with radius 100 and 10 degrees per second, time
    /// 9 gives -90 degrees, so the result is (parent.x, y, parent.z - 100).
    /// </summary>
    Vector3 GetPlanetIntercept(float time, float y) {
        Vector3 pastPosition = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].transform.position;
        Vector3 pastPosition2 = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].GetComponent<Planetoid>().parent_celestial_id].transform.position;

        float degreesPerSecond = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].GetComponent<Planetoid>().orbiting_speed * Mathf.Deg2Rad;

        float orbitalDistance = Globals.simulation_master.GetComponent<Simulation_Master>().celestial_object_link.celestial_objects[starship_script_link.current_destination_planetoid].GetComponent<Planetoid>().orbiting_distance;

        float current_angle = Mathf.Atan2(pastPosition.z - pastPosition2.z, pastPosition.x - pastPosition2.x);

        float x = orbitalDistance * Mathf.Cos(current_angle + degreesPerSecond * -1 * time);
        float z = orbitalDistance * Mathf.Sin(current_angle + degreesPerSecond * -1 * time);

        Vector3 intercept = new Vector3(pastPosition2.x + x, y, pastPosition2.z + z);
        return intercept;
    }

    /// <summary>
    /// True only when the ship reaches the point strictly sooner than the given time; equal times
    /// count as unreachable.
    /// </summary>
    bool CanIntercept(Vector3 intercept_location, float time_of_intercept) {
        float time = GetTime(intercept_location);

        if (time < time_of_intercept) {
            return true;
        }
        return false;
    }

	/// <summary>
	/// base_move_rate only takes effect at the next non-intercept PointShipAtDestination call.
	/// </summary>
	public void ResetShipSpeedAndRate(float max_move_rate, float acceleration_percent_complete) {
		this.base_move_rate = max_move_rate;
		this.acceleration_completed = acceleration_percent_complete;
	}

    /// <summary>
    /// Parents the ship to the gate, so the landed pose below is relative to the gate. It also puts
    /// the dropship controller into landing and deployment state, lowers the gear and disables
    /// ScaleRelativeToCamera.
    /// </summary>
    public void LandStarship(Transform gate) {
        transform.parent = gate;

        starship_script_link.starship_render_object.GetComponent<ScaleRelativeToCamera>().enabled = false;
        starship_script_link.starship_render_object.GetComponent<DropshipElementController>().CurrentMode = DropshipModeTypes.LandingMode;
        starship_script_link.starship_render_object.GetComponent<DropshipElementController>().CurrentPodMode = DropshipPodModeTypes.InDepolymentState;
        starship_script_link.starship_render_object.GetComponent<DropshipElementController>().LandingGearUp = false;

        // Unity cannot start coroutines on an inactive GameObject, so an inactive ship snaps
        // straight to the landed pose.
        if (gameObject.activeInHierarchy) {
            coroutine = Landing ();
            StartCoroutine (coroutine);
        } else {
            Land ();
        }

        // Passing true includes inactive children, so every particle system under the render
        // object stops.
        foreach (ParticleSystem particle_system in starship_script_link.starship_render_object.GetComponentsInChildren<ParticleSystem>(true)) {
            particle_system.Stop ();
        }

        // handle audio clips for landing
        starship_script_link.ship_audio_source.loop = false;
        // The looping flight sound stops before the landing clip plays once.
        starship_script_link.ship_audio_source.Stop();
        starship_script_link.ship_audio_source.clip = starship_script_link.landing_clip;
        starship_script_link.ship_audio_source.Play();
    }

    /// <summary>
    /// Makes the same state changes as LandStarship but snaps to the landed pose immediately; here
    /// the landing clip is assigned to the audio source and Play is not called.
    /// </summary>
    public void LandStarshipNoAnimation(Transform gate) {

        this.transform.parent = gate;

        this.starship_script_link.starship_render_object.GetComponent<ScaleRelativeToCamera> ().enabled = false;
        this.starship_script_link.starship_render_object.GetComponent<DropshipElementController>().CurrentMode = DropshipModeTypes.LandingMode;
        this.starship_script_link.starship_render_object.GetComponent<DropshipElementController>().CurrentPodMode = DropshipPodModeTypes.InDepolymentState;
        this.starship_script_link.starship_render_object.GetComponent<DropshipElementController>().LandingGearUp = false;

        this.Land();

        foreach (ParticleSystem particle_system in starship_script_link.starship_render_object.GetComponentsInChildren<ParticleSystem>(true)) {
            particle_system.Stop ();
        }

        // handle audio clips for landing
        starship_script_link.ship_audio_source.loop = false;
        starship_script_link.ship_audio_source.Stop();
        starship_script_link.ship_audio_source.clip = starship_script_link.landing_clip;
    }

    /// <summary>
    /// Reverses either landing method. A running Landing coroutine is stopped so it cannot pull the
    /// ship back, and the ship is reparented to the starship manager. Flight mode, raised gear and
    /// ScaleRelativeToCamera are restored.
    /// </summary>
    public void LanuchStarship() {

        // this is for when the sandbox game mode manually lands and launches ships
        is_landed = false;

        if (coroutine != null) {
            StopCoroutine(coroutine);
        }

        this.transform.parent = Globals.simulation_master.GetComponent<Simulation_Master>().starship_manager_link.transform;

        // Same scale as the landed pose.
        this.transform.localScale = new Vector3(0.075f, 0.075f, 0.075f);

        this.starship_script_link.starship_render_object.GetComponent<ScaleRelativeToCamera>().enabled = true;
        this.starship_script_link.starship_render_object.GetComponent<DropshipElementController>().CurrentMode = DropshipModeTypes.FlightMode;
        this.starship_script_link.starship_render_object.GetComponent<DropshipElementController>().CurrentPodMode = DropshipPodModeTypes.ReadyForFlight;
        this.starship_script_link.starship_render_object.GetComponent<DropshipElementController>().LandingGearUp = true;

        foreach (ParticleSystem particle_system in starship_script_link.starship_render_object.GetComponentsInChildren<ParticleSystem>(true)) {
            particle_system.Play ();
        }

        // handle audio clips for launching and flying in space
        starship_script_link.ship_audio_source.PlayOneShot(starship_script_link.launch_clip, 1);
        // PlayOneShot overlays the launch clip, so the looping flying clip started below plays
        // alongside it.
        starship_script_link.ship_audio_source.loop = true;
        starship_script_link.ship_audio_source.clip = starship_script_link.flying_clip;
        starship_script_link.ship_audio_source.Play ();
    }

    /// <summary>
    /// Blends the ship's local rotation, position and scale, and the render object's scale, from
    /// their starting values to the same targets Land uses. t grows by deltaTime /
    /// transitionDuration each frame; at 60 frames per second and 2.5 s, that is about 150 frames.
    /// is_landed is set only once t reaches 1, so an interrupted landing leaves it false.
    /// </summary>
    IEnumerator Landing ()
    {
        float t = 0f;

        Vector3 startingPos = transform.localPosition;
        Quaternion startingRot = transform.localRotation;

        Vector3 startingSca = transform.localScale;
        Vector3 startingSca1 = this.starship_script_link.starship_render_object.transform.localScale;

        while (t < 1.0f)
        {
            transform.localRotation = Quaternion.Lerp(startingRot, Quaternion.Euler(Vector3.zero), t);
            transform.localPosition = Vector3.Lerp(startingPos, new Vector3(0.0f, 0.55f, 0.15f), t);
            transform.localScale = Vector3.Lerp(startingSca, new Vector3(0.075f, 0.075f, 0.075f), t);

            this.starship_script_link.starship_render_object.transform.localScale = Vector3.Lerp (startingSca1, new Vector3(1.3f, 1.3f, 1.3f), t);
                
            t += Time.deltaTime / transitionDuration;
            // Waits one frame.
            yield return 0;
        }

        this.is_landed = true;
    }

    /// <summary>
    /// Stops any running Landing coroutine so it cannot keep blending, then sets the final landed
    /// pose directly; Update and both landing methods rely on it.
    /// </summary>
    void Land() {

        if (coroutine != null) {
            StopCoroutine(coroutine);
        }

        this.transform.localRotation = Quaternion.Euler(Vector3.zero);
        this.transform.localPosition = new Vector3(0.0f, 0.55f, 0.15f);
        this.transform.localScale = new Vector3(0.075f, 0.075f, 0.075f);

        this.starship_script_link.starship_render_object.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        this.is_landed = true;
    }
}
