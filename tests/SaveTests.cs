/*
 * Round-trips a DataManager through GameRun.ReadSave and Save: a folder with no save gives the
 * defaults (level 1, tutorial on), and values saved to SavedData/SaveData.bin come back.
 * EncryptionLib must give back its input for both a longer and a shorter text, and must produce
 * different bytes when Engine.DeviceId differs.
 */
using System.IO;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class SaveTests
{
	[Fact]
	public void SavedValuesAreLoadedBackAndAMissingFileKeepsTheDefaults()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		DataManager data = GameRun.ReadSave(folder);
		Assert.Equal(1, data.PlayerLevel);
		Assert.True(data.IsTutorialEnabled);

		data.PlayerLevel = 7;
		data.IsBGMMuted = true;
		data.EnemiesKilled[2] = 12;
		data.PatientName = "Ann Example";
		data.Save();
		Assert.True(File.Exists(Path.Combine(folder, "SavedData", "SaveData.bin")));

		DataManager loaded = GameRun.ReadSave(folder);
		Assert.Equal(7, loaded.PlayerLevel);
		Assert.True(loaded.IsBGMMuted);
		Assert.Equal(12, loaded.EnemiesKilled[2]);
		Assert.Equal("Ann Example", loaded.PatientName);
	}

	[Fact]
	public void EncryptedSaveDataDecryptsToTheInput()
	{
		byte[] input = System.Text.Encoding.UTF8.GetBytes("level 7, tutorial off");
		byte[] encrypted = EncryptionLib.EncryptSaveData(input);
		Assert.NotEqual(input, encrypted);
		Assert.Equal(input, EncryptionLib.DecryptSaveData(encrypted));

		byte[] shortInput = System.Text.Encoding.UTF8.GetBytes("level 7");
		Assert.Equal(shortInput, EncryptionLib.DecryptSaveData(EncryptionLib.EncryptSaveData(shortInput)));

		// The device's identifier is part of the key: another device's data does not read the same.
		string device = Engine.DeviceId;
		Engine.DeviceId = "another device";
		byte[] onAnotherDevice = EncryptionLib.EncryptSaveData(input);
		Assert.Equal(input, EncryptionLib.DecryptSaveData(onAnotherDevice));
		// The device ID is restored before the last assertion, so a failure there does not leave
		// the changed ID for the other tests that share the engine.
		Engine.DeviceId = device;
		Assert.NotEqual(encrypted, onAnotherDevice);
	}
}
