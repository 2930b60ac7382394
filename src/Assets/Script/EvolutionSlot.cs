/*
 * Shows one evolution grade of a weapon, using the icon at that grade index and an outline color
 * chosen by grade.
 */
using UnityEngine;
using UnityEngine.UI;

public class EvolutionSlot : MonoBehaviour
{
  [SerializeField]
  private Image iconImage;
    [SerializeField]
    private Image outLineImage;

    [SerializeField]
    private Color firstColor = Color.white;
    [SerializeField]
    private Color secondColor = Color.white;
    [SerializeField]
    private Color thirdColor = Color.white;

  public void SetData(WeaponData weaponData, int grade)
  {
    // A grade past the end of the icon array leaves the previous sprite in place.
    if (weaponData.icon.Length > grade)
    {
      iconImage.sprite = weaponData.icon[grade];
    }

    // Only grades 0 to 2 have colors; any other grade keeps the current outline color.
    switch (grade)
        {
            case 0:
                outLineImage.color = firstColor;
                break;

            case 1:
                outLineImage.color = secondColor;
                break;

            case 2:
                outLineImage.color = thirdColor;
                break;
        }
    }
}
