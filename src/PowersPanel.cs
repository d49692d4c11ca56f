/*
 * Fills a vehicle stat panel from an AssetBody: name and tier text, three fill bars, and three
 * labels that scale the RacingBody defaults.
 */
using UnityEngine;

public class PowersPanel : MonoBehaviour 
{
  public    UILabel[]     infos;
  public    UISprite[]    sprites;
  public    UILabel[]     labels;

  public  void Set(AssetBody assetBody)
  {

    infos[0].text   = assetBody.assetName;
    infos[1].text   = "T:" + assetBody.tier;
    
    // The raw stats feed fill amounts directly, so they are expected to lie in the 0 to 1 range.
    sprites[0].fillAmount   = assetBody.speed;
    sprites[1].fillAmount   = assetBody.acceleration;
    sprites[2].fillAmount   = assetBody.steerSpeed;
    
    // Doubles the base top speed and scales it by one plus the stat. For example, a base of 60
    // with speed 0.5 shows 180 Km/h.
    labels[0].text          = ((DefaultValues.RacingBody.maxSpeed * 2f) * (1f + assetBody.speed)).ToString("F0") + " Km/h";
    labels[1].text          = ((DefaultValues.RacingBody.acceleration) * (1f + assetBody.acceleration) * 100f).ToString("F1");
    labels[2].text          = ((DefaultValues.RacingBody.steerSpeed) * (1f + assetBody.steerSpeed)).ToString("F1");
  }
}
