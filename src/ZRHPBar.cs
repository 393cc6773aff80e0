/*
 * Draws a health bar above a vehicle and flashes the size of each health change. Init links the
 * bar and the vehicle both ways and colours the bar for an ally or an enemy. It hides the bar for
 * unsynced AI vehicles and for networked vehicles whose view is not this client's. Each frame
 * Update hides the bar once the vehicle is gone or is a destroyed AI, recolours it when control
 * changes, follows the vehicle on screen, reads health and runs the fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRHPBar : MonoBehaviour
{
    public ZRVehicle vehicle;

    public Image sprite;
    public Image textBack;
    public Image bar;

    public Text text;

    public Text login;

    public float koefX;
    public float koefY;

    new Camera camera;

    RectTransform tr;

    public float upAnimationSpeed = 10;
    public float downAnimationSpeed = 2;

    public float alpha;

    public int dir = -1;

    public float current = 100;
    public float next = 100;

    bool controlled;

    void Start()
    {
        camera = ZRCamera.instance.mCamera;

        tr = (RectTransform)transform;
    }

    public void Init(ZRVehicle vehicle)
    {
        this.vehicle = vehicle;
        vehicle.hpBar = this;

        gameObject.SetActive(true);

        current = vehicle.commonSettings.currentSettings[ZRSetting.HP].current;
        Color c = vehicle.playerControlled ? ZRGameController.instance.hpBarAlly : ZRGameController.instance.hpBarEnemy;

        sprite.color = c;

        login.text = vehicle.name;

        sprite.fillAmount = 1;

        if (vehicle.sync == null)
        {
            if (vehicle.ai)
            {
                gameObject.SetActive(false);
            }
        }
        else if (!vehicle.sync.photonView.isMine)
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (vehicle == null || (vehicle.ai && vehicle.destroyed))
        {
            gameObject.SetActive(false);
            return;
        }

        if (controlled != vehicle.playerControlled)
        {
            controlled = vehicle.playerControlled;
            Color c = vehicle.playerControlled ? ZRGameController.instance.hpBarAlly : ZRGameController.instance.hpBarEnemy;
            sprite.color = c;
        }

        MoveBar();

        UpdateBar();

        Animate();
    }

    void Animate()
    {
        if (dir == 0)
        {
            return;
        }

        Color backColor = textBack.color;

        // A change fades the label in at upAnimationSpeed and then out at downAnimationSpeed; when
        // alpha reaches 0, dir becomes 0 and the animation stops.
        float k = dir > 0 ? upAnimationSpeed : downAnimationSpeed;

        alpha = backColor.a;
        alpha += dir * k * Time.deltaTime;

        if (alpha >= 1)
        {
            alpha = 1;
            dir = -1;
        }

        if (alpha <= 0)
        {
            alpha = 0;
            dir = 0;
            current = next;
        }

        backColor.a = alpha;
        textBack.color = backColor;

        Color textColor = text.color;

        textColor.a = alpha;
        text.color = textColor;
    }

    void MoveBar()
    {
        // The bar is placed ten units above the vehicle's pivot and converted with ToGUI through
        // the battle camera.
        Vector2 pos = (vehicle.transform.position + Vector3.up * 10).ToGUI(camera);

        tr.anchoredPosition = pos;
    }

    void UpdateBar()
    {
        next = vehicle.commonSettings.currentSettings[ZRSetting.HP].current;
        // Changes smaller than one point are ignored, so a small fractional drain never flashes
        // the label.
        if (Mathf.Abs(current - next) < 1)
        {
            return;
        }

        // Shows the signed difference: a drop from 100 to 80 prints -20, and healing from 80 to 95
        // prints 15.
        text.text = ((int)(-(current - next))).ToString();
        dir = 1;
        current = next;

        sprite.fillAmount = vehicle.commonSettings.currentSettings[ZRSetting.HP].percent;
    }
}
