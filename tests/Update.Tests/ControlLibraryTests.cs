using System;
using System.ComponentModel;
using System.Reflection;
using Infragistics.Shared;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinMaskedEdit;
using Xunit;

namespace Update.Tests
{
    public class ControlLibraryTests
    {
        private const string HideRoot = "UltraNavigationBarLocation_Exception_CannotHideRootLocation";

        [Fact]
        public void ResourcesGiveTheStringFormattedAndTheCustomizedOneFirst()
        {
            // Each library's lookup must give the same default text for the key.
            Func<string, object[], string>[] lookups =
            {
                Infragistics.Win.Resources.GetString,
                Infragistics.Win.UltraWinToolbars.Resources.GetString,
                Infragistics.Win.UltraWinListView.Resources.GetString,
                Infragistics.Win.UltraWinStatusBar.Resources.GetString,
                Infragistics.Win.UltraWinTabControl.Resources.GetString,
            };
            foreach (var lookup in lookups)
                Assert.Equal("The root location cannot be hidden.", lookup(HideRoot, new object[0]));
            Assert.Equal("The root location cannot be hidden.", Infragistics.Win.UltraWinTabControl.Resources.GetObject(HideRoot));

            // The text is set through the ListView resources but read through the StatusBar ones,
            // so customized strings are shared. The arguments 1 and 2 fill {0} and {1}.
            Infragistics.Win.UltraWinListView.Resources.Customizer.SetCustomizedString(HideRoot, "Root {0} of {1}");
            try
            {
                Assert.Equal("Root 1 of 2", Infragistics.Win.UltraWinStatusBar.Resources.GetString(HideRoot, 1, 2));
            }
            finally
            {
                // null clears the customized text. It sits in finally so a failed assert cannot
                // leak the change into other tests.
                Infragistics.Win.Resources.Customizer.SetCustomizedString(HideRoot, null);
            }
            // Once cleared, the default text comes back.
            Assert.Equal("The root location cannot be hidden.", Infragistics.Win.UltraWinToolbars.Resources.GetString(HideRoot));
        }

        [Fact]
        public void EnumFieldsHaveLocalizedNames()
        {
            Assert.Equal("Subscript", typeof(VerticalAlignment).GetField("Sub").GetCustomAttribute<DisplayNameAttribute>().DisplayName);
            Assert.Equal("Left side", typeof(BorderSides).GetField("Left").GetCustomAttribute<DescriptionAttribute>().Description);
            Assert.Equal("Clear all", typeof(ClearFloatingElements).GetField("All").GetCustomAttribute<DescriptionAttribute>().Description);
        }

        /// <summary>
        /// A minimal location that is never selected, used to move the bar's selection off the
        /// root.
        /// </summary>
        private class ChildLocation : UltraNavigationBarLocation
        {
            public override bool IsSelected { get { return false; } }
            internal override UltraNavigationBar GetNavigationBar() { return null; }
        }

        [Fact]
        public void RootLocationCannotBeHiddenAndIsSelectedWhileTheBarIsAtIt()
        {
            using (UltraNavigationBar bar = new UltraNavigationBar())
            {
                UltraNavigationBarRootLocation root = bar.RootLocation;
                root.Key = "Root";

                // Hiding the root throws a plain Exception and leaves the root visible.
                Exception ex = Assert.Throws<Exception>(() => root.Visible = false);
                Assert.Equal("The root location cannot be hidden.", ex.Message);
                Assert.True(root.Visible);
                Assert.True(root.IsSelected);
                bar.SelectedLocation = new ChildLocation();
                Assert.False(root.IsSelected);
                Assert.Equal("Root", root.Key);
                Assert.Same(bar, root.GetNavigationBar());
            }
        }

        [Fact]
        public void MessageBoxTitleFallsBackToTheResourceText()
        {
            // No title is passed, so the title falls back to the resource text.
            TimeSpanEditorValidationErrorEventArgs args = new TimeSpanEditorValidationErrorEventArgs("1:99", TimeSpanEditorInvalidValueReason.InvalidText, "Bad");
            Assert.Equal("Invalid Time Span", args.MessageBoxTitle);

            args.MessageBoxTitle = "Mine";
            Assert.Equal("Mine", args.MessageBoxTitle);
        }

        [Fact]
        public void LiteralCharsMatchTheirLiteralAndCloneIntoTheNewSection()
        {
            SectionBase section = new SectionBase { DecimalSeperatorChar = ',' };
            DecimalSeperatorChar separator = new DecimalSeperatorChar('.');
            // After Initialize the section's separator ',' replaces the '.' given at construction.
            separator.Initialize(section);

            Assert.Equal(',', separator.Char);
            Assert.True(separator.MatchChar(','));
            // The char matches both the section's character and its own literal '.'.
            Assert.True(separator.MatchChar('.'));
            Assert.False(separator.MatchChar('x'));
            Assert.False(separator.IsEditable);

            ArgumentException ex = Assert.Throws<ArgumentException>(() => new LiteralChar('/').Char = '-');
            Assert.Equal("The character of a literal element cannot be set.", ex.Message);

            SectionBase other = new SectionBase { DecimalSeperatorChar = ';' };
            // The clone takes the new section's ';' but still matches '.'.
            DisplayCharBase clone = separator.InternalClone(other);
            Assert.Same(other, clone.Section);
            Assert.Equal(';', clone.Char);
            Assert.True(clone.MatchChar('.'));
            // A plain literal keeps its own character in the clone.
            DisplayCharBase literalClone = new LiteralChar('/', section).InternalClone(other);
            Assert.Same(other, literalClone.Section);
            Assert.Equal('/', literalClone.Char);
        }
    }
}
