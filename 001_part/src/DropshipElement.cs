using UnityEngine;

/// <summary>
/// One damageable hull part, whose material follows HullStrength.
/// </summary>
public class DropshipElement : MonoBehaviour 
{
	public Constants.ship_part_type ship_part_type;
	public Renderer[] ElementRenderers;
	public int id = -5;
	
	public float HullStrength = 100.0f;
	public float LightDamageValue = 75.0f;
	public float HeavyDamageValue = 25.0f;
	
	public Material NormalMaterial = null;
	public Material LightDamageMaterial = null;
	public Material HeavyDamageMaterial = null;
	
	public void UpdateDamage(float damageTaken)
	{
		HullStrength -= damageTaken;
		// Clamped so the ship total summed from parts never counts negative strength.
		if(HullStrength < 0)
		{
			HullStrength = 0;
		}
		
		if(ElementRenderers != null && ElementRenderers.Length > 0)
		{
			for(int i = 0; i < ElementRenderers.Length; i++)
			{
				// With defaults: above 75 is normal, over 25 up to 75 is light, and 25 or less is
				// heavy. For example, 100 minus 30 leaves 70, which is light.
				if(HullStrength > LightDamageValue)
				{
					if(ElementRenderers[i].material != NormalMaterial)
					{
						ElementRenderers[i].material = NormalMaterial;
					}
				}
				else if(HullStrength <= LightDamageValue && HullStrength > HeavyDamageValue)
				{
					if(ElementRenderers[i].material != LightDamageMaterial)
					{
						ElementRenderers[i].material = LightDamageMaterial;
					}
				}
				else if(HullStrength <= HeavyDamageValue)
				{
					if(ElementRenderers[i].material != HeavyDamageMaterial)
					{
						ElementRenderers[i].material = HeavyDamageMaterial;
					}
				}
			}
		}

		
	}
}
