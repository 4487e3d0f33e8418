using System;
using GetSpecialFolder;
using Produire;
using Xunit;

public class SpecialFolderTests
{
    readonly 特殊フォルダ folders = new 特殊フォルダ();

    [Fact]
    public void KnownNameGivesThatFoldersPath()
    {
        Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), folders.パス取得("Desktop"));
    }

    [Fact]
    public void MyDocumentsGivesPersonal()
    {
        Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), folders.パス取得("MyDocuments"));
    }

    [Fact]
    public void EmptyNameIsRefused()
    {
        Assert.Equal("取得する特殊フォルダが指定されていません。", Assert.Throws<ProduireException>(() => folders.パス取得("")).Message);
    }

    /// <summary>
    /// Names are matched case-sensitively; Downloads goes through the shell object, which Mono
    /// does not have, so here it fails the same way.
    /// </summary>
    [Theory]
    [InlineData("desktop")]
    [InlineData("Downloads")]
    public void UnknownNameAndShellFailureGiveTheSameError(string name)
    {
        Assert.Equal("指定されたフォルダのパス取得に失敗しました。", Assert.Throws<ProduireException>(() => folders.パス取得(name)).Message);
    }
}
