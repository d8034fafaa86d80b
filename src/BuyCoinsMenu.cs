using UnityEngine;

public class BuyCoinsMenu : MonoBehaviour {
    
    public GameObject[] _gameObjectsToDeActivateOnShow;

    public ShopMenu _shopMenu;

    void Start () {
        // Starts inactive, so the menu stays hidden until Show is called.
        gameObject.SetActiveRecursively(false);
    }

    public void Show () {
        _shopMenu.Hide();
        gameObject.SetActiveRecursively(true);
        // Objects listed here are hidden while this menu is open, and Hide reactivates each of
        // them.
        foreach (GameObject go in _gameObjectsToDeActivateOnShow) {
            go.SetActiveRecursively(false);
        }
        // Drawing order is re-sorted after the set of active objects changes.
        SpriteLoader.sortDrawingOrder(false);
    }

    public void Hide () {
        gameObject.SetActiveRecursively(false);
        foreach (GameObject go in _gameObjectsToDeActivateOnShow) {
            go.SetActiveRecursively(true);
        }
        _shopMenu.Show();
    }

    void Update () {
        // Escape acts as the back button and returns to the shop menu.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ClickedBack();
        }
    }

    void ClickedBack () {
        Hide();
    }

    void OnBuyCoinsSmall () {
        // Both purchase handlers pass straight through to the shop menu.
        _shopMenu.OnBuyCoinsSmall();
    }

    void OnBuyCoinsBig () {
        _shopMenu.OnBuyCoinsBig();
    }

}
