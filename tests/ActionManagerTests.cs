/*
 * Checks that a job row's EnableCB follows IsInCM and IsInIA: it is true while either is set and
 * false once both are clear, and setting IsInCM raises EnableCB before IsInCM.
 */
using System.Collections.Generic;
using ActionManager;
using BatchConverter;
using Xunit;

namespace Forge.Tests
{
    public class ActionManagerTests
    {
        [Fact]
        public void IconChoiceIsEnabledWhileTheJobIsInAMenu()
        {
            BatchJobFile row = new BatchJobFile(new BatchJob(), "/Actions/Job.bj", false, false, "Job");
            List<string> changed = new List<string>();
            row.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            Assert.False(row.EnableCB);

            row.IsInCM = true;
            Assert.True(row.EnableCB);
            Assert.Equal(new[] { "EnableCB", "IsInCM" }, changed);
            row.IsInIA = true;
            row.IsInCM = false;
            Assert.True(row.EnableCB);
            row.IsInIA = false;
            Assert.False(row.EnableCB);

            // A row created with true as its fourth argument has EnableCB on from the start.
            Assert.True(new BatchJobFile(new BatchJob(), "/Actions/Sub/Job.bj", false, true, @"Sub\Job").EnableCB);
        }
    }
}
