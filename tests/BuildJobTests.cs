using UnityEngine;
using Xunit;

public class BuildJobTests
{
    [Fact]
    public void CustomizationCatalogueFindsOptionsByEqualValue()
    {
        WeaponCustomizationInfo info = new WeaponCustomizationInfo(WeaponID.AK47);
        // Before anything is added the lookup gives null. After only Default is added, Gold still
        // gives null, so entries are matched by value and not only by enum type.
        Assert.Null(info.GetSingleCustomizationInfo(CustomizationType.Skin, typeof(SkinID), SkinID.Default));
        info.AddCustomization(CustomizationType.Skin, typeof(SkinID), SkinID.Default, 100, 0, null);
        Assert.Null(info.GetSingleCustomizationInfo(CustomizationType.Skin, typeof(SkinID), SkinID.Gold));
        info.AddCustomization(CustomizationType.Skin, typeof(SkinID), SkinID.Gold, 0, 5, null);
        Assert.Equal(2, info.GetWeaponCustomizationList(CustomizationType.Skin).customizations.Count);
        Assert.Equal(100, info.GetSingleCustomizationInfo(CustomizationType.Skin, typeof(SkinID), SkinID.Default).costCoins);
        Assert.Equal(5, info.GetSingleCustomizationInfo(CustomizationType.Skin, typeof(SkinID), SkinID.Gold).costDiamonds);
    }

    [Fact]
    public void FontsAreSharedPerDefinitionAndCarryTheirKerning()
    {
        TestScene.Boot();
        FontModel fonts = GameModel.instance.fontModel;
        SpriteText a = new GameObject("A").AddComponent<SpriteText>();
        SpriteText b = new GameObject("B").AddComponent<SpriteText>();
        fonts.SetIntroFont(a);
        b.SetFont(fonts.mainFont, fonts.mainMaterial);
        // Both texts are set up by different routes yet must hold this very instance, while the
        // coin font is another one, so the store keeps one font per definition.
        SpriteFont font = FontStore.GetFont(fonts.mainFont);
        Assert.Same(font, a.font);
        Assert.Same(font, b.font);
        Assert.NotSame(font, FontStore.GetFont(fonts.coinFont));
        // Kerning depends on order: '0' before '1' gives -2, the reverse gives 0, and a character
        // with no kerning entry also gives 0.
        Assert.Equal(-2f, font.GetSpriteChar('0').GetKerning('1'));
        Assert.Equal(0f, font.GetSpriteChar('1').GetKerning('0'));
        Assert.Equal(0f, font.GetSpriteChar('x').GetKerning('1'));
    }

    [Fact]
    public void PushTriggerPushesBodiesAlongItsDirectionWhileInside()
    {
        TestScene.Boot();
        GameObject body = new GameObject("Body");
        body.AddComponent<Collider>();
        Rigidbody rigidbody = body.AddComponent<Rigidbody>();
        body.transform.position = GameObject.Find("PushTrigger").transform.position + new Vector3(0.9f, 0f, 0f);
        TestScene.Wait(3f / 60f); // entering, then two frames of staying
        float dt = 1f / 60f;
        // The entering frame adds nothing, and each of the two staying frames adds -500 times dt
        // squared. With dt at 1/60 that totals about -0.2778, and x and z stay 0.
        Assert.Equal(-2f * 500f * dt * dt, rigidbody.velocity.y, 4);
        Assert.Equal(0f, rigidbody.velocity.x);
        Assert.Equal(0f, rigidbody.velocity.z);
        body.transform.position = new Vector3(50f, 0f, 0f);
        TestScene.Wait(1f);
        Assert.Equal(-2f * 500f * dt * dt, rigidbody.velocity.y, 4);
    }

    [Fact]
    public void FastBodiesSplashSnowOnEnteringAndSlowOnesDoNot()
    {
        TestScene.Boot();
        PlayScene.instance.SelectStage(StageID.Russia);
        GameObject snow = GameObject.Find("ImpactSnow");
        GameObject body = new GameObject("Body");
        body.AddComponent<Collider>();
        body.AddComponent<Rigidbody>().velocity = new Vector3(0f, -4.9f, 0f);
        body.transform.position = new Vector3(3f, -2f, 0f);
        // At a speed of 4.9 straight down, no splash appears.
        TestScene.Wait(2f / 60f);
        Assert.Null(GameObject.Find("SnowSplash(Clone)"));
        // Lifting the body out for a frame makes it leave the snow, so the next entry counts
        // afresh.
        body.transform.position = new Vector3(3f, 5f, 0f);
        TestScene.Wait(1f / 60f);
        // The speed is now 5 (3 across, 4 down), so the limit lies between 4.9 and 5 of total
        // speed, not of downward speed alone.
        body.rigidbody.velocity = new Vector3(3f, -4f, 0f);
        body.transform.position = new Vector3(3f, -2f, 0f);
        TestScene.Wait(1f);
        GameObject splash = GameObject.Find("SnowSplash(Clone)");
        Assert.Equal(3f, splash.transform.position.x, 4);
        Assert.Equal(snow.transform.position.y + 0.5f - 0.1f, splash.transform.position.y, 4);
        // Find returns the first match, so renaming it and then finding no other clone shows that
        // only one splash was made.
        splash.name = "Seen";
        Assert.Null(GameObject.Find("SnowSplash(Clone)"));
    }
}
