/*
 * Swaps the arrow button between its up and down images and pressed sprites. Other scripts reach
 * it through the static Instance, which each Awake overwrites.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIArrow : MonoBehaviour
{
  public static UIArrow Instance;

  public Sprite ArrowUp;
  public Sprite ArrowUpPressed;
  public Sprite ArrowDown;
  public Sprite ArrowDownPressed;

  public bool IsUp;

  private Image arrowImage;
  private Button arrowBtn;

  void Awake() {
    Instance = this;
  }

  void Start() {
    IsUp = true;
    arrowImage = GetComponent<Image>();
    arrowBtn = GetComponent<Button>();
  }

  /// <summary>
  /// Any string other than "up" or "down" leaves both sprites unchanged.
  /// </summary>
  public void ChangeSpriteTo(string dir) {
    if (dir == "up") {
      arrowImage.sprite = ArrowUp;
      arrowBtn.spriteState = new SpriteState(){ pressedSprite = ArrowUpPressed };
    } else if (dir == "down") {
      arrowImage.sprite = ArrowDown;
      arrowBtn.spriteState = new SpriteState(){ pressedSprite = ArrowDownPressed };
    }
  }
}
