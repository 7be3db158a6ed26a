/*
 * Each frame, shows a localized count of affordable global upgrades and drives particles, a sound
 * and a scale bounce from it. Start must build both helpers before the first Update, since
 * BindToUpgradeContainer feeds the count to each of them on every frame. The text object is hidden
 * while the count is zero.
 */
using SimpleUnitySprings;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeContainerButton3D : MonoBehaviour
{
  public TMP_Text availableText;
  public ParticleSystem availableParticleSystem;
  public Transform bounceScaleParent;
  [SpringConfig]
  public SpringConfig bounceSpringConfig;
  public AudioConfig audioConfigOnUpgradeAvailable;
  BounceOnChangeHelper<float> bounceOnChangeHelper;
  NotificationHelper<float> notificationHelper;

  void Start()
  {
    // Any positive count counts as shown; showing starts the particles and plays the sound, while
    // hiding only stops the particles.
    notificationHelper = new NotificationHelper<float>(
      shouldShow: val => val > 0,
      onShow: val =>
      {
        availableParticleSystem.Play();
        AudioManager.PlaySound(audioConfigOnUpgradeAvailable, transform);
      },
      onHide: val =>
      {
        availableParticleSystem.Stop();
      }
    );

    bounceOnChangeHelper = new BounceOnChangeHelper<float>(
      bounceSpringConfig,
      bounceScaleParent,
      new BounceConfig<float>()
      {
        increaseScaleFactor = 1.05f,
        decreaseScaleFactor = .95f,
        baseScale = bounceScaleParent.localScale,
      }
    );
  }

  void Update()
  {
    BindToUpgradeContainer(GlobalDataStore.ds.globalUpgrades);
  }

  void BindToUpgradeContainer(IUpgradeContainer upgradeContainer)
  {
    var numUpgradesAvailable = Upgrades.GetNumUpgradesAvailable(upgradeContainer);
    availableText.text = numUpgradesAvailable == 0 ? null : LocalizationHelper.GetLocalizedString("UPGRADE_AVAILABLE_COUNT", new { numUpgradesAvailable });
    availableText.gameObject.SetActive(numUpgradesAvailable > 0);

    notificationHelper.SetValue(numUpgradesAvailable);

    // Only 0 or 1 is passed, so a bounce can follow availability turning on or off but not the
    // count rising from 2 to 3.
    bounceOnChangeHelper.OnUpdate(numUpgradesAvailable > 0 ? 1 : 0);
    bounceOnChangeHelper.Tick();
  }
}
