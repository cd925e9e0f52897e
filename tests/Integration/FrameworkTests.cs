/*
 * Checks the integration framework's own rules one by one. These are serialising a message to XML
 * and back, and raising the uplift event with no handler. The message repository keys messages and
 * moves each through request, response, read and cleared. A change list merges and filters
 * entries, an ID map goes by identity, and a storage file writes, caches and recreates its
 * configuration. The change-list test builds every entry through one helper, so entries differ
 * only in entity ID, relationship, context and relevance.
 */
using System;
using System.IO;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Framework.Storage;
using Xunit;

namespace Tests.Integration
{
    /// <summary>The integration framework's own rules: messages, their repository, change lists, ID maps and stored configuration.</summary>
    public class FrameworkTests
    {
        /// <summary>
        /// Every item is a person related to a company with Normal relevance; the local ID is the
        /// entity ID with an "L-" prefix.
        /// </summary>
        private static MetadataItem Item(string entityId, EntityRelationship relationship, string contextId)
        {
            return new MetadataItem("L-" + entityId, DomainEntityType.Person, entityId, relationship, DomainEntityType.Company, contextId, false, DateTime.MinValue, DateTime.MinValue, "usage", "value", Relevance.Normal);
        }

        [Fact]
        public void MessageRoundTripsThroughXmlWithItsValues()
        {
            MessageBase message = new MessageBase();
            message.Result = MessageResult.SuccessWithWarnings;
            message.ResultData = "Invoke";
            message.ServiceProviderId = "provider-1";
            // ClientTimeStamp is never set, so the read-back below also shows how an unset
            // timestamp comes back.
            message.Set("Skipped", null);

            string xml = Serialization.Serialize(message);
            // Deserialize hands back an object of the given type, so a cast is needed.
            MessageBase read = (MessageBase)Serialization.Deserialize(typeof(MessageBase), xml);

            Assert.Equal(MessageResult.SuccessWithWarnings, read.Result);
            Assert.Equal("Invoke", read.ResultData);
            Assert.Equal("provider-1", read.ServiceProviderId);
            // Null values are not written, and a missing timestamp reads as MinValue.
            Assert.Null(read.Get("Skipped"));
            Assert.Equal(DateTime.MinValue, read.ClientTimeStamp);
        }

        [Fact]
        public void UpliftEventWithNoHandlerHandsBackItsArguments()
        {
            EntityUpliftEventArguments e = new EntityUpliftEventArguments(new Garrirel.Integration.Common.Messages.EntityUpdateMessage());
            // With no handler attached, the raise hands back the very argument object it was
            // given, checked by reference.
            Assert.Same(e, new Garrirel.Integration.Common.Messages.EntityUpliftMessage().Raise_EntityDataRequired(e));
        }

        [Fact]
        public void RepositoryKeysMessagesAndTracksTheirState()
        {
            using (MessageRepository repository = new MessageRepository())
            {
                MessageBase request = new MessageBase();
                // AddRequest hands back the key the request is stored under.
                string key = repository.AddRequest(request);
                // A message without an EntityId gets a new key written back into it.
                Assert.Equal(key, request.Get("EntityId"));
                Assert.Equal(RepositoryState.Request, repository.CurrentState(key));

                string added = null;
                // Attached after the request, so only the response's addition is recorded.
                repository.MessageAdded += (sender, e) => added = e.Key;
                MessageBase response = new MessageBase();
                response.Set("EntityId", key);
                Assert.Equal(key, repository.AddResponse(response));
                Assert.Equal(key, added);
                // The response is the one unread message until Get reads it.
                Assert.Equal(new[] { key }, repository.GetUnreadMessageKeys());

                // Get hands back the stored response itself and marks it Read.
                Assert.Same(response, repository.Get(key));
                Assert.Equal(RepositoryState.Read, repository.CurrentState(key));

                // A response for a message already read is dropped.
                MessageBase late = new MessageBase();
                late.Set("EntityId", key);
                // Its return value is not checked; what counts is that the stored message is still
                // the first response.
                repository.AddResponse(late);
                Assert.Same(response, repository.Get(key));

                // Clearing removes the key outright, so Get then answers null and the state is
                // Empty.
                repository.Clear(key);
                Assert.Null(repository.Get(key));
                Assert.Equal(RepositoryState.Empty, repository.CurrentState(key));
            }
        }

        [Fact]
        public void ChangeListKeepsTheNewestChangeOfAnEntityAndFiltersByState()
        {
            ChangeList changes = new ChangeList();
            // An unchanged entry with no usage change leaves HasChanges false.
            changes.Add(Item("P1", EntityRelationship.Officers, "C1"), DataChangedState.Unchanged, UsageChangedState.NoChange);
            Assert.False(changes.HasChanges);

            // The same entity, relationship and context replaces the older entry.
            changes.Add(Item("P1", EntityRelationship.Officers, "C1"), DataChangedState.Modified, UsageChangedState.NoChange);
            // Another context is another entry.
            changes.Add(Item("P1", EntityRelationship.Officers, "C2"), DataChangedState.Unchanged, UsageChangedState.Added);
            // Two entries now: C1 as Modified, C2 as Unchanged but Added.
            Assert.Equal(2, changes.Count);
            Assert.True(changes.HasNewChanges);
            // Only the C1 entry is Modified, while the look-up by entity finds both.
            Assert.Single(changes.GetChanges(DataChangedState.Modified));
            Assert.Equal(2, changes.GetChanges(DomainEntityType.Person, "P1").Length);
            Assert.True(changes.Contains(DomainEntityType.Person, "P1"));
            // Contains matches the entity type as well as the ID.
            Assert.False(changes.Contains(DomainEntityType.Company, "P1"));

            // Items of no relevance are left out of every state filter.
            MetadataItem irrelevant = Item("P2", EntityRelationship.Contacts, "C1");
            irrelevant.Relevance = Relevance.None;
            changes.Add(irrelevant, DataChangedState.Modified, UsageChangedState.NoChange);
            // Still one, because the Modified but irrelevant P2 entry is left out.
            Assert.Single(changes.GetChanges(DataChangedState.Modified));
        }

        [Fact]
        public void EntityIDMapFindsAndRemovesItemsByIdentity()
        {
            EntityIDMap map = new EntityIDMap();
            EntityIDMapItem item = new EntityIDMapItem("E1", DomainEntityType.Person, "L1");
            map.Add(item);
            // The same object added twice gives two entries.
            map.Add(item);
            // A new item with equal values is not found, as Contains goes by identity.
            Assert.False(map.Contains(new EntityIDMapItem("E1", DomainEntityType.Person, "L1")));

            // Only the first of two equal entries goes.
            map.Remove(item);
            // One entry remains after Remove, and it is still the L1 item.
            Assert.Single(map);
            Assert.Equal("L1", map[0].LocalID);
        }

        [Fact]
        public void ConfigurationIsStoredAndReadBackFromItsFile()
        {
            // The file sits in its own GUID-named folder, so the finally can delete the whole
            // folder.
            string path = Path.Combine(Path.GetTempPath(), "integration-tests-" + Guid.NewGuid().ToString("N"), "Configuration.xml");
            try
            {
                SystemConfiguration configuration = new SystemConfiguration();
                configuration.General.DisableIntegration = true;
                using (StorageFile file = new StorageFile(path, typeof(SystemConfiguration)))
                {
                    // Set answers true when the configuration was stored.
                    Assert.True(file.Set(configuration));
                }

                // A new StorageFile object must read from disk, not from the first one's memory.
                using (StorageFile file = new StorageFile(path, typeof(SystemConfiguration)))
                {
                    SystemConfiguration read = (SystemConfiguration)file.Get();
                    Assert.True(read.General.DisableIntegration);
                    // A second Get hands back the same instance, so the file object caches what it
                    // read.
                    Assert.Same(read, file.Get());
                }

                // A missing file is created and answers a new default configuration.
                File.Delete(path);
                using (StorageFile file = new StorageFile(path, typeof(SystemConfiguration)))
                {
                    Assert.False(((SystemConfiguration)file.Get()).General.DisableIntegration);
                    Assert.True(File.Exists(path));
                }
            }
            finally
            {
                // Runs even when an assert fails, removing the folder and every file in it.
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }
    }
}
