/*
 * Round-trips text through the shared store. By default, Save writes a file that does not contain
 * the raw key, yet Load gives the text back; with the false flag, Save writes plain text and Load
 * reads it. A missing file, text that is not Base64, and Base64 of forty zero bytes all load as an
 * empty string.
 */
using System.IO;
using Xunit;

public class JsonDataStoreProcessorTests
{
	[Fact]
	public void SavesAndLoadsEncryptedAndPlain()
	{
		string path = Path.GetTempFileName();
		var store = JsonDataStoreProcessor.SharedInstance;
		Assert.True(store.Save("{\"a\":1}", path));
		Assert.DoesNotContain("\"a\"", File.ReadAllText(path));
		Assert.Equal("{\"a\":1}", store.Load(path));

		Assert.True(store.Save("{\"b\":2}", path, false));
		Assert.Equal("{\"b\":2}", File.ReadAllText(path));
		Assert.Equal("{\"b\":2}", store.Load(path, false));
		File.Delete(path);
	}

	[Fact]
	public void MissingFileAndDamagedDataGiveEmpty()
	{
		string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		var store = JsonDataStoreProcessor.SharedInstance;
		Assert.Equal(string.Empty, store.Load(path));

		File.WriteAllText(path, "not base64 at all!");
		Assert.Equal(string.Empty, store.Load(path));
		File.WriteAllText(path, System.Convert.ToBase64String(new byte[40]));
		Assert.Equal(string.Empty, store.Load(path));
		File.Delete(path);
	}
}
