using NORDALIO.General.Domain;

namespace NORDALIO.Tests.Domain;

public class EncryptTests
{
    [Fact]
    public void DesRoundTrip_BothHelpersAgree()
    {
        // DES-CBC, key = IV = MD5hex("1264")[12..20]; value from openssl
        Assert.Equal("BB464109510D0A2D", EncryptHelper.EncString("1234", "1264"));
        var hex = NORDALIODesHelper.EncString("机器码|12AB", "NORDALIO");
        Assert.Equal(hex, EncryptHelper.EncString("机器码|12AB", "NORDALIO"));
        Assert.Equal("Hello-2026", NORDALIODesHelper.DesString(NORDALIODesHelper.EncString("Hello-2026", "k1"), "k1"));
        Assert.Equal("Hello-2026", EncryptHelper.DesString(EncryptHelper.EncString("Hello-2026", "k1"), "k1"));
    }

    [Fact]
    public void GetPassWord_SixDigitAccount()
    {
        // p=1234, x1=5, x2=6: DES("1234", "1264") = BB464109510D0A2D, picks [0],[5],[6],[8],[14],[15]
        Assert.Equal("B1052D", EncryptHelper.GetPassWord("123456"));
    }

    [Fact]
    public void GetPassWord_RefusesWrongAccount()
    {
        Assert.Equal(string.Empty, EncryptHelper.GetPassWord("12345"));
        Assert.Equal(string.Empty, EncryptHelper.GetPassWord("12a456"));
    }
}
