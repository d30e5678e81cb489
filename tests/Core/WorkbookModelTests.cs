/*
 * Exercises the core workbook model without the designer: a SopSetup from SampleWorkbook written
 * to text by the core XmlSerializer and read back, dirty flags that climb from a deep node up to
 * the setup, language and localized-entity lookups that must follow replaced collections,
 * localized strings with their fallbacks, and answers judged by the question's field type. Each
 * test builds its own objects, so none depends on state left by another.
 */
using System.Globalization;
using System.Linq;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Localisation;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Interfaces;
using garmeTro.Core.Entities.Nodes;
using Xunit;
using XmlSerializer = garmeTro.Core.Services.XmlSerializer;

namespace garmeTro.Tests.Core
{
    public class WorkbookModelTests
    {
        [Fact]
        public void SopSetupWrittenAndReadBackKeepsTreeAndParents()
        {
            var setup = SampleWorkbook.Create();
            // Set before writing so the two IsDirty checks below show the flag is neither written
            // into the text nor restored on reading: the copy comes back false.
            setup.IsDirty = true;
            var headline = (Headline)setup.AvailableForms[0].Children[0].Children[0];
            // The headline is made repeatable before Repeat is called; the headline Repeat returns
            // gets its own title, which must reappear in RepeatedHeadlines of the read copy.
            headline.IsRepeatable = true;
            headline.Repeat().Title = "Second seal";
            var serializer = new XmlSerializer();

            var text = serializer.SerializeAsText(setup);
            var copy = serializer.Deserialize<SopSetup>(text);

            Assert.DoesNotContain("IsDirty", text);
            // The quotes limit the match to a whole quoted value, so only a name exactly Data is
            // refused, not any longer word that contains it.
            Assert.DoesNotContain("\"Data\"", text);
            // Single and OfType fail unless the copy holds exactly one form with exactly one
            // Observation, so lost or doubled nodes are caught as well.
            var question = copy.AvailableForms.Single().GetDescendants().OfType<Observation>().Single();
            Assert.IsType<FieldTypeRadioButton>(question.FieldType);
            Assert.Equal(new[] { "Yes", "No" }, question.Children.Select(c => c.Title));
            // Same rather than Equal: parent links must point at the read objects themselves, not
            // at equal copies.
            Assert.Same(question, question.Children[0].GetParent());
            Assert.Equal("Seals", question.GetParent().Title);
            Assert.Equal("Second seal", ((Headline)question.GetParent()).RepeatedHeadlines.Single().Title);
            Assert.Equal(0.5, ((ObservationDetail)question.Children[0]).LikelihoodToFail);
            // Ids must survive the round trip, since localized entries are looked up by a node's
            // id, as LocalizedEntity below shows.
            Assert.Equal(setup.AvailableForms[0].Id, copy.AvailableForms[0].Id);
            Assert.Same(copy.AvailableVobs[0], copy.AvailableVobs[0].Children[0].GetParent());
            Assert.Equal("Pump", copy.ReferencedEquipmentTypes.Children.Single().Title);
            Assert.Equal("a.jpg", copy.PictureCollection.Single().FileName);
            // InternalFileName must be set on the original and come back unchanged, while Data
            // comes back null, matching the absence of any Data name in the text.
            Assert.NotNull(setup.PictureCollection[0].InternalFileName);
            Assert.Equal(setup.PictureCollection[0].InternalFileName, copy.PictureCollection.Single().InternalFileName);
            Assert.Null(copy.PictureCollection.Single().Data);
            Assert.False(copy.IsDirty);
        }

        [Fact]
        public void PropertiesToIgnoreAreLeftOut()
        {
            // PropertyToIgnore names a type and a property: Title is dropped for the question, a
            // Node, while the field type's title key and other values stay in the text.
            var text = new XmlSerializer().SerializeAsText(SampleWorkbook.Create(), new PropertyToIgnore(typeof(Node), "Title"));

            Assert.DoesNotContain("Leaking?", text);
            Assert.Contains("\"garmeTro.FieldType.RadioButton.Title\"", text);
            Assert.Contains("\"Pumps\"", text);
        }

        [Fact]
        public void ChangeDeepInTheTreeMarksSetupDirtyUntilCleared()
        {
            var setup = SampleWorkbook.Create();
            // Cleared first so the next assertion passes only if the answer's change reaches the
            // setup.
            setup.IsDirty = false;
            var answer = (ObservationDetail)setup.AvailableForms[0].GetDescendants().OfType<ObservationDetail>().First();

            answer.IsSelected = true;
            Assert.True(setup.IsDirty);

            setup.IsDirty = false;
            // Clearing the setup's flag clears it for the nodes below as well, here the answer
            // that was changed.
            Assert.False(answer.IsDirty);
            // A catalogue detail lives in the second tree, AvailableVobs, which must report its
            // changes to the setup too.
            setup.AvailableVobs[0].Children[0].Title = "Rust";
            Assert.True(setup.IsDirty);

            var library = new LibSetup();
            var changed = new System.Collections.Generic.List<string>();
            // LibSetup is checked on its own: replacing EquipmentTypes must raise PropertyChanged
            // with that property's name.
            library.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            library.EquipmentTypes = new EquipmentTypes();
            Assert.Contains("EquipmentTypes", changed);
        }

        [Fact]
        public void LanguageLibraryAddsLooksUpAndRemovesLanguages()
        {
            // DefaultLanguage starts null so the first AddLanguage can be seen to take the
            // default, en-US below.
            var library = new LanguageLibrary { DefaultLanguage = null };
            library.AddLanguage(new Language("en-US"));
            library.AddLanguage(new Language("de-DE"));

            Assert.Equal("en-US", library.DefaultLanguage);
            // HasLanguage takes a CultureInfo while the indexer takes the culture name; both find
            // the same entries.
            Assert.True(library.HasLanguage(new CultureInfo("en-US")));
            Assert.Equal("de-DE", library["de-DE"].Culture);

            library.AddLanguage(new Language("fr-FR"));
            library.DefaultLanguage = "de-DE";
            // Removing a language that is not the default leaves the default alone; removing the
            // default de-DE falls back to the remaining en-US, and removing the last one leaves
            // null.
            library.RemoveLanguage("fr-FR");
            Assert.Equal("de-DE", library.DefaultLanguage);
            library.RemoveLanguage("de-DE");
            Assert.Equal("en-US", library.DefaultLanguage);
            library.RemoveLanguage("en-US");
            Assert.Null(library.DefaultLanguage);
            Assert.False(library.HasLanguage(new CultureInfo("en-US")));
        }

        [Fact]
        public void LanguagesReplacedByAListOfTheSameSizeAreLookedUpAnew()
        {
            var library = new LanguageLibrary();
            library.AddLanguage(new Language("en-US"));
            // The replacing list has the same size as the old one, yet the lookup must still be
            // rebuilt: fr-FR is then found, and adding fr-FR again leaves a single entry.
            library.Languages = new System.Collections.ObjectModel.ObservableCollection<Language> { new Language("fr-FR") };
            library.AddLanguage(new Language("fr-FR"));

            Assert.Single(library.Languages);
            Assert.True(library.HasLanguage(new CultureInfo("fr-FR")));
            library.Languages = new System.Collections.ObjectModel.ObservableCollection<Language> { new Language("de-DE") };
            // de-DE exists only in the replacing list, so removing it empties the collection only
            // if the lookup followed the replacement.
            library.RemoveLanguage("de-DE");
            Assert.Empty(library.Languages);

            var language = new Language("en-US");
            // The Guid.Empty entity is added to the old list and must not be found once the list
            // is replaced.
            language.AddLocalizedEntity(new LocalizedEntity(System.Guid.Empty));
            var entity = new LocalizedEntity(System.Guid.NewGuid());
            language.LocalizedEntities = new System.Collections.ObjectModel.ObservableCollection<LocalizedEntity> { entity };
            Assert.Same(entity, language[entity.EntityId]);
            Assert.Null(language[System.Guid.Empty]);
            var other = new LocalizedEntity(System.Guid.NewGuid());
            // Setting an item by index must update the lookup too, not only replacing the whole
            // collection.
            language.LocalizedEntities[0] = other;
            Assert.Same(other, language[other.EntityId]);

            other.AddProperty(new LocalizedProperty("Title"));
            // The same rule for localized properties: after the replacement only Description is
            // found and Title gives null.
            other.LocalizedProperties = new System.Collections.ObjectModel.ObservableCollection<LocalizedProperty> { new LocalizedProperty("Description") };
            Assert.NotNull(other["Description"]);
            Assert.Null(other["Title"]);
        }

        [Fact]
        public void LocalizedStringsComeFromTheFirstLanguageElseFromTheNode()
        {
            var form = new Form { Title = "Pumps", Description = "All pumps" };
            var question = new Observation { Title = "Leaking?" };
            form.Children.Add(question);
            var english = new Language("en-US");
            var entity = new LocalizedEntity(question.Id);
            entity.AddProperty(new LocalizedProperty("Title") { PropertyValue = "Leaks?" });
            english.AddLocalizedEntity(entity);
            form.LocalizedLanguage.AddLanguage(english);

            // The language holds an entry for the question's Title, so its value wins over the
            // node's own Leaking?.
            Assert.Equal("Leaks?", form.GetLocalizedString(question, "Title"));
            // With no localized Description for the question the result is string.Empty.
            Assert.Equal(string.Empty, form.GetLocalizedString(question, "Description"));
            // The form has no localized entity, so its own Description is returned.
            Assert.Equal("All pumps", form.GetLocalizedString(form, "Description"));
            // A property name the lookup does not support throws InvalidOperationException instead
            // of returning an empty string.
            Assert.Throws<System.InvalidOperationException>(() => form.GetLocalizedString(form, "Name"));
        }

        [Fact]
        public void AnswersFollowTheQuestionsFieldType()
        {
            var question = new Observation { FieldType = new FieldTypeCheckBox() };
            var yes = new ObservationDetail();
            // no has a Value but is never selected: it does not count under the check box field
            // type, and becomes the answer once the field type is a text box.
            var no = new ObservationDetail { Value = "ignored" };
            question.Children.Add(yes);
            question.Children.Add(no);
            question.AttachHandlers();
            AnsweredChangedEventArgs questionAnswered = null, detailAnswered = null;
            yes.IsQuestionAnsweredChanged += (s, e) => questionAnswered = e;
            yes.IsAnsweredChanged += (s, e) => detailAnswered = e;
            // With nothing selected the question still needs an answer.
            Assert.True(question.IsAnwerNeeded);

            // Selecting yes raises both events on yes with NewValue true and makes the question
            // answered.
            yes.IsSelected = true;

            Assert.True(questionAnswered.NewValue);
            Assert.True(detailAnswered.NewValue);
            Assert.True(question.IsAnswered());
            Assert.False(question.IsAnwerNeeded);
            Assert.Same(yes, question.GetAnsweredDetails().Single());

            // Under a text box the selected yes no longer counts; no, with its non-blank Value, is
            // the single answered detail.
            question.FieldType = new FieldTypeTextBox();
            Assert.Same(no, question.GetAnsweredDetails().Single());
            // A value made only of spaces is not a valid number answer.
            Assert.False(new FieldTypeNumber().IsValidAnswer(new ObservationDetail { Value = "  " }));
        }
    }
}
