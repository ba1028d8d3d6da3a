using UnityEngine;


public class FlowController : MonoBehaviour {
    public float speed = 0.1f; 
	public float phaseLength = 0.5f;
	public int materialIndex;
    public AnimationCurve alphaCurve = AnimationCurve.Linear(0, 1, 1, 1);
    public AnimationCurve revealCurve = AnimationCurve.Linear(0, -1, 1, 1);
    public bool useSpecial;
    /// <summary>
    /// Seconds since the component began updating; this feeds revealCurve, which is only read when
    /// useSpecial is off.
    /// </summary>
    private float revealTime;
    public bool destroyOnEnd;

    private string flowTag = "FlowTag";
	private Material material;
	
	/// <summary>
	/// In normal mode the two phase offsets stay half a phase apart, so one layer is mid-cycle
	/// while the other wraps; in special mode they are equal.
	/// </summary>
	private float delta1;
	private float delta2;
	
    private Color color;
    private Vector4 flowMapOffset;

    void Reset() {
        speed = 0.1f;
		phaseLength = 0.5f;
        revealTime = 0;
    }

	void Start() { 
		// sharedMaterials gives the shared asset, so the writes in Update change every renderer
		// that uses this material.
		material = renderer.sharedMaterials[materialIndex];
		
		// If the shader lacks the FlowTag tag, the fallback string is returned and the component
		// disables itself, so Update never runs.
		if(material.GetTag(flowTag, false, "nothing") == "nothing") {
			Debug.LogWarning("Flow controller warning: Material index - " + materialIndex + " is not flow shader.", this);
			enabled = false;
			return;
		}

        color = material.GetColor("_FlowColor");
    }

    void Update()
    {
        revealTime += Time.deltaTime;

		if(speed > 0) {
			delta1 += Time.deltaTime * speed;
			// Wrapping resets to zero instead of subtracting, so any overshoot is dropped.
			if(delta1 > phaseLength || delta1 < -phaseLength) {
				delta1 = 0;
			}
			
            if (useSpecial)
            {
                // With positive speed and a nonzero frame time, delta1 is zero only just after a
                // wrap. Special mode therefore plays one phase, then stops or destroys the object.
                if (delta1 == 0)
                {
                    if (destroyOnEnd)
                    {
                        enabled = false;
                        Destroy(gameObject);
                    }
                        
                    else enabled = false;
                    return;
                }

                delta2 = delta1;
                color.a = alphaCurve.Evaluate(delta1);
            }
            else
            {
                // Example: phaseLength 0.5 and delta1 0.4 give 0.65, which wraps to 0.15.
                delta2 = delta1 + (phaseLength * 0.5f);
                if (delta2 > phaseLength)
                {
                    delta2 -= phaseLength;
                }
            }
        }
        else
        {
            // With speed zero neither offset moves, and the special-mode end check below never
            // fires.
            delta2 += Time.deltaTime * speed;
            if (delta2 > phaseLength || delta2 < -phaseLength)
            {
                delta2 = 0;
            }


            if (useSpecial)
            {
                if (delta2 == 0 && speed < 0)
                {
                    if (destroyOnEnd)
                    {
                        enabled = false;
                        Destroy(gameObject);
                    }
                    else enabled = false;
                    return;
                }

                delta1 = delta2;
                // The absolute value is used because delta2 runs negative under negative speed.
                color.a = alphaCurve.Evaluate(delta2 < 0 ? -delta2 : delta2);
            }
            else
            {
                // Example: phaseLength 0.5 and delta2 -0.4 give -0.65, which wraps to -0.15.
                delta1 = delta2 - (phaseLength * 0.5f);
                if (delta1 < -phaseLength)
                {
                    delta1 += phaseLength;
                }
            }
		}

		flowMapOffset.x = delta1;
		flowMapOffset.y = delta2;
		
		if(flowMapOffset.x < 0) {
			flowMapOffset.z = -flowMapOffset.x;
		} else {
			flowMapOffset.z = flowMapOffset.x;
		}
		
        material.SetVector("_FlowMapOffset", flowMapOffset);
        // Half the phase length is the normal-mode gap between delta1 and delta2.
        material.SetFloat("_PhaseLength", phaseLength * 0.5f);
        if (useSpecial)
        {
            material.SetColor("_FlowColor", color);
        }
        else
        {
            material.SetFloat("_RevealSize", revealCurve.Evaluate(revealTime));
        }
    }
}
