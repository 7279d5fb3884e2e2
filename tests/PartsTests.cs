/*
 * Unit tests for the Messenger event bus and DataSerializer, run without the game host. Messenger
 * keeps listeners per event name, rejects a second signature under a name already in use, and by
 * default throws when a broadcast finds no listener. Registrations are static, so each test class
 * cleans up in Dispose. DataSerializer writes a dictionary of save values to a file and reads it
 * back. Types it does not allow are rejected on reading with a SerializationException whose
 * message contains "not allowed".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class MessengerTests : IDisposable
{
    /// <summary>
    /// Records each listener call in the order it happened.
    /// </summary>
    private readonly List<string> heard = new List<string>();

    private void OnPing()
    {
        heard.Add("ping");
    }

    private void OnCount(int count)
    {
        heard.Add("count " + count);
    }

    /// <summary>
    /// Messenger registrations outlive the test instance, so both listeners are removed after every
    /// test. Removing one that a test never added must not throw.
    /// </summary>
    public void Dispose()
    {
        Messenger.RemoveListener("TEST_PING", OnPing);
        Messenger<int>.RemoveListener("TEST_COUNT", OnCount);
    }

    [Fact]
    public void ListenersHearTheirEventByNameAndArityUntilRemoved()
    {
        Messenger.AddListener("TEST_PING", OnPing);
        Messenger<int>.AddListener("TEST_COUNT", OnCount);
        Messenger.Broadcast("TEST_PING");
        Messenger<int>.Broadcast("TEST_COUNT", 3);
        // Once OnPing is removed, the DONT_REQUIRE_LISTENER broadcast reaches nobody without
        // throwing, and the name has no invocation list left.
        Messenger.RemoveListener("TEST_PING", OnPing);
        Messenger.Broadcast("TEST_PING", MessengerMode.DONT_REQUIRE_LISTENER);
        Assert.Equal(new[] { "ping", "count 3" }, heard);
        Assert.Null(MessengerInternal.GetInvocationList<Action>("TEST_PING"));
    }

    [Fact]
    public void AnotherSignatureUnderANameInUseIsRefused()
    {
        Messenger<int>.AddListener("TEST_COUNT", OnCount);
        // TEST_COUNT holds an int listener, so adding or broadcasting a parameterless one under
        // that name throws InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => Messenger.AddListener("TEST_COUNT", OnPing));
        Assert.Throws<InvalidOperationException>(() => Messenger.Broadcast("TEST_COUNT"));
    }

    [Fact]
    public void ARequiredListenerThatIsMissingIsAnErrorByDefault()
    {
        // With no listener, a default broadcast throws, while DONT_REQUIRE_LISTENER turns it into
        // a no-op.
        Assert.Throws<InvalidOperationException>(() => Messenger.Broadcast("TEST_PING"));
        Messenger.Broadcast("TEST_PING", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    [Fact]
    public void ReturnCallsReceiveEachListenersResult()
    {
        Func<int, int> twice = x => x * 2;
        Func<int, int> thrice = x => x * 3;
        Messenger<int>.AddListener("TEST_RETURN", twice);
        Messenger<int>.AddListener("TEST_RETURN", thrice);
        List<int> results = new List<int>();
        // Each Func listener's return value goes to the callback in registration order, so 5
        // yields 10 and then 15.
        Messenger<int>.Broadcast<int>("TEST_RETURN", 5, results.Add);
        Messenger<int>.RemoveListener("TEST_RETURN", twice);
        Messenger<int>.RemoveListener("TEST_RETURN", thrice);
        Assert.Equal(new[] { 10, 15 }, results);

        // With both listeners removed, broadcasts of zero, one and two arguments deliver nothing,
        // so results keeps its two entries.
        Messenger.Broadcast<int>("TEST_RETURN", results.Add, MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<int>.Broadcast<int>("TEST_RETURN", 5, results.Add, MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<int, int>.Broadcast<int>("TEST_RETURN", 5, 6, results.Add, MessengerMode.DONT_REQUIRE_LISTENER);
        Assert.Equal(2, results.Count);
    }
}

public class DataSerializerTests : IDisposable
{
    /// <summary>
    /// Each test instance gets its own temp file, deleted in Dispose.
    /// </summary>
    private readonly string file = Path.GetTempFileName();

    public void Dispose()
    {
        File.Delete(file);
    }

    [Fact]
    public void ASaveOfTheGamesTypesIsReadBack()
    {
        Dictionary<string, object> save = new Dictionary<string, object>
        {
            { "Cars Parameters", new List<CarSave> { new CarSave { model = "Tank", available = true, upgrades = new CarUpgrades { nitro = 2 } } } },
            { "Last Enter", new DateTime(2026, 12, 14) },
        };
        // The round trip covers a list of CarSave with nested CarUpgrades, plus a DateTime.
        DataSerializer.WriteBinaryFile(save, file);
        Dictionary<string, object> read = DataSerializer.ReadBinaryFile<Dictionary<string, object>>(file);
        Assert.Equal(2, ((List<CarSave>)read["Cars Parameters"])[0].upgrades.nitro);
        Assert.Equal(new DateTime(2026, 12, 14), read["Last Enter"]);
    }

    /// <summary>
    /// Empty serializable payload, written only under a delegate's type name.
    /// </summary>
    [Serializable]
    private class Disguised
    {
    }

    /// <summary>
    /// Writes every type under the name of a delegate type.
    /// </summary>
    private sealed class AsDelegate : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            return null;
        }

        /// <summary>
        /// Every type is recorded as System.Action from its own assembly, so the file claims to
        /// hold a delegate.
        /// </summary>
        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            assemblyName = typeof(Action).Assembly.FullName;
            typeName = typeof(Action).FullName;
        }
    }

    [Fact]
    public void ForeignTypesAndDelegatesAreRefused()
    {
        // A Uri is outside the allowed types, so reading it fails. A file that claims a delegate
        // type must fail with the same message.
        DataSerializer.WriteBinaryFile(new Dictionary<string, object> { { "Address", new Uri("http://localhost") } }, file);
        Assert.Contains("not allowed", Assert.Throws<SerializationException>(() => DataSerializer.ReadBinaryFile<Dictionary<string, object>>(file)).Message);
        using (FileStream stream = File.Create(file))
        {
            new BinaryFormatter { Binder = new AsDelegate() }.Serialize(stream, new Disguised());
        }
        Assert.Contains("not allowed", Assert.Throws<SerializationException>(() => DataSerializer.ReadBinaryFile<Dictionary<string, object>>(file)).Message);
    }
}
