/*
 * Captures console output around a teacher's main-menu session to check that the link in the
 * section tutorial prints an OpenURL line. The expected address is the teacher platform's student
 * list for class 10 on a local host. The original console is restored in finally, even when an
 * assertion fails.
 */
using System;
using System.IO;
using Xunit;

namespace Constellation.Tests.MainMenu
{
    public class HelpTests
    {
        [Fact]
        public void TeachersHelpLinksToThePlatformPageOfTheSection()
        {
            var console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                using var game = MainMenuGame.Open("prof", "prof123");
                game.Open("myClassroomBtn", "MyClassroomPrefab(Clone)");
                game.Open("MainMenuTutorialButton", "SimpleTutorialPrefab(Clone)");
                // The tutorial's first text must contain the teacherplatform link, which clicking
                // the text field opens.
                Assert.Contains("<link=teacherplatform>", game.Texts("SimpleTutorialPrefab(Clone)", "MainTextField")[0]);
                game.Do("click MainTextField");
                game.Until(() => printed.ToString().Contains("OpenURL: "), "the browser");
                // Any port and any word token are accepted; the path, query layout and
                // classroomId=10 must match exactly.
                Assert.Matches(@"OpenURL: http://127\.0\.0\.1:\d+/eleves/liste\?client-token=\w+&classroomId=10", printed.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}
