/*
 * Lays out a character whose body, hair, face and outfit sprites are already assigned, since it
 * loads none itself. Init sizes each layer, finds the body's top-left corner relative to its
 * pivot, and places hair, face and outfit at the JsonDataManager offsets for the given code. It
 * uses the same corner formula as Character.Init.
 */
using UnityEngine;

public class TempCharacter : MonoBehaviour
{
    public UI2DSprite SpriteBody;
    public UI2DSprite SpriteHair;
    public UI2DSprite SpriteFace;
    public UI2DSprite SpriteSet;

    private string _chCode;

    public void Init(string chCode, int faceIndex)
    {
        if (string.IsNullOrEmpty(chCode)) return;
        _chCode = chCode;

        // Uses the sprites currently on each widget, so these must be set before Init.
        SpriteBody.MakePixelPerfect();
        SpriteHair.MakePixelPerfect();
        SpriteFace.MakePixelPerfect();
        SpriteSet.MakePixelPerfect();

        float oriX = 0.0f;
        float oriY = 0.0f;

        UIWidget widget = SpriteBody.GetComponent<UIWidget>();

        // Unlisted pivots leave oriX and oriY at 0, treating the pivot as the body's top-left
        // corner.
        switch (widget.pivot)
        {
            case UIWidget.Pivot.Center:
                oriX = SpriteBody.sprite2D.rect.width / 2f;
                oriY = SpriteBody.sprite2D.rect.height / 2f;
                break;

            case UIWidget.Pivot.Top:
                oriX = SpriteBody.sprite2D.rect.width / 2f;
                oriY = 0f;
                break;

            case UIWidget.Pivot.Bottom:
                oriX = SpriteBody.sprite2D.rect.width / 2f;
                oriY = SpriteBody.sprite2D.rect.height;
                break;

            case UIWidget.Pivot.BottomLeft:
                oriX = 0f;
                oriY = SpriteBody.sprite2D.rect.height;
                break;

            case UIWidget.Pivot.BottomRight:
                oriX = SpriteBody.sprite2D.rect.width;
                oriY = SpriteBody.sprite2D.rect.height;
                break;
        }

        DataChItemPos data = Singleton<JsonDataManager>.Instance.GetChItemPos(chCode);

        // 스프라이트 위치 처리
        SpriteHair.transform.localPosition = new Vector3(data.hair.x - oriX, oriY - data.hair.y, 0f);
        // Unlike Character, the face offset is not shifted by half the face size. A face at (150,
        // 200) on a 400×800 centred body lands at (-50, 200).
        SpriteFace.transform.localPosition = new Vector3(data.face.x - oriX, oriY - data.face.y, 0f);
        SpriteSet.transform.localPosition = new Vector3(data.set.x - oriX, oriY - data.set.y, 0f);
    }
}
