// The start: the boot on the start's own scene to the title page, and its start button.
using Xunit;

public class StartTests
{
    [Fact]
    public void BootReachesTheTitlePageWithConfigAndSettingsLoaded()
    {
        using (GameSession s = new GameSession())
        {
            // A new session boots straight to the title page, with the start button and the event
            // listener present.
            string screen = s.Show();
            Assert.Contains("Page1HomePage", screen);
            Assert.Contains("ButtonStart", screen);
            Assert.Contains("EventListener", screen);
            Assert.NotNull(s.Get("GameConfig", "Motos"));
            Assert.NotNull(s.Get("GameConfig", "Products"));
            // Sound is on in a new save.
            Assert.Equal(true, s.Get("Config", "isPlaySound"));
        }
    }

    [Fact]
    public void StartLeadsToTheNewbiePackOnAFirstRunAndToTheMenuOnceItIsTaken()
    {
        string saveDir;
        using (GameSession s = new GameSession())
        {
            string log = s.Do("click Page1HomePage/ButtonStart");
            Assert.DoesNotContain("Error", log);
            Assert.Contains("Page2NewbiePacks", s.Show());
            Assert.DoesNotContain("Page1HomePage", s.Show());
            // The newbie-pack flag is set and flushed before the session ends, so the second
            // session, opened on the same save directory, reads it.
            s.Call("PlayerGameStatusSys", "SetString", "IsNewbiePacks", "YES");
            s.Call("PlayerGameStatusSys", "Flush");
            saveDir = s.SaveDir;
        }
        using (GameSession s = new GameSession(saveDir))
        {
            s.Do("click Page1HomePage/ButtonStart");
            // Once the flag is saved, start skips the newbie pack and leads to the menu page.
            Assert.Contains("Page3ShowPage", s.Show());
        }
    }
}
