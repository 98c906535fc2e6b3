/*
 * Binds RTF text to a RichTextBox through a two-way attached property. Each new value is parsed
 * into a fresh FlowDocument, and edits to that document are serialized back into the property.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace RallaLin {
	class RichTextBoxHelper : DependencyObject {
		// Set while an edit is written back, so the callback keeps the document being edited.
		private static bool writingBack;

		public static string GetDocumentRtf(DependencyObject obj) {
			return (string)obj.GetValue(DocumentRtfProperty);
		}

		public static void SetDocumentRtf(DependencyObject obj, string value) {
			obj.SetValue(DocumentRtfProperty, value);
		}

		public static DependencyProperty DocumentRtfProperty =
					DependencyProperty.RegisterAttached("DocumentRtf", typeof(string),
					typeof(RichTextBoxHelper),
					new FrameworkPropertyMetadata()
					{
						BindsTwoWayByDefault = true,
						PropertyChangedCallback = (obj, e) => {
							// Without this guard, every edit's write-back would rebuild and
							// replace the document being typed in.
							if (writingBack) {
								return;
							}
							// The cast throws if the property is attached to anything other than a
							// RichTextBox.
							var richTextBox = (RichTextBox)obj;

							string documentRtf = GetDocumentRtf(richTextBox);
							var doc = new FlowDocument();

							var range = new TextRange(doc.ContentStart, doc.ContentEnd);

							// A null value leaves the new document empty.
							if (documentRtf != null) {
								range.Load(new MemoryStream(Encoding.UTF8.GetBytes(documentRtf)), DataFormats.Rtf);
							}

							richTextBox.Document = doc;

							range.Changed += (obj2, e2) => {
								// Only the document still shown writes back; handlers on replaced
								// documents stay attached but do nothing.
								if (richTextBox.Document == doc) {
									MemoryStream buffer = new MemoryStream();
									range.Save(buffer, DataFormats.Rtf);
									writingBack = true;
									try {
										SetDocumentRtf(richTextBox, Encoding.UTF8.GetString(buffer.ToArray()));
									} finally {
										writingBack = false;
									}
								}
							};
						}
					});
	}
}
