using LitJson;
using Xunit;

// Every save rests on AbsJsonObject: a class writes its body with GetJsonBody and reads it back with ReadJson.
[Collection("Game")]
public class SaveJsonTests
{
    [Fact]
    public void StatisticsWrittenAndReadBackKeepTheirValues()
    {
        Statistics written = new Statistics();
        written.Jump = 5;
        written.Length = 123456789012L;
        written.MaxTime[2] = 12.5f;
        written.Item[6] = 3;
        written.Cash = 40;

        Statistics read = new Statistics();
        read.ReadJson(JsonMapper.ToObject(written.GetJsonBody()));

        Assert.Equal(5, read.Jump);
        Assert.Equal(123456789012L, read.Length);
        Assert.Equal(12.5f, read.MaxTime[2]);
        Assert.Equal(3, read.Item[6]);
        Assert.Equal(40, read.Cash);
        Assert.Equal(written.ShopItem.Length, read.ShopItem.Length);
    }
}
