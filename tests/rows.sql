-- The tests' own rows: two shops shown, one not a shop and one deleted; five bills of 2024, one void.
delete from ordertransaction; delete from productlevel; delete from documenttype; delete from ordertransactionstatus;
insert into productlevel values (1, 'Central', 1, 0, 0), (2, 'สาขา Siam', 1, 0, 0), (3, 'Head Office', 0, 0, 0), (4, 'Closed', 1, 0, 1);
insert into documenttype values (1, 0, 1, 1, 'AB'), (1, 0, 2, 1, 'XX');
insert into ordertransactionstatus values (2, 'Paid'), (8, 'Void');
insert into ordertransaction values
  (45, 1, 1, 1, 1, 2, 2024, 3, 45, '2024-03-01', '2024-03-01 09:15', 1, 0),
  (46, 1, 2, 1, 1, 2, 2024, 3, 46, '2024-03-01', '2024-03-01 10:20', 2, 0),
  (47, 1, 1, 1, 1, 2, 2024, 3, 47, '2024-03-15', '2024-03-15 09:40', 0, 0),
  (48, 1, 1, 1, 1, 2, 2024, 4, 48, '2024-04-02', '2024-04-02 14:05', 1, 0),
  (49, 1, 1, 1, 1, 8, 2024, 3, 49, '2024-03-01', '2024-03-01 09:30', 1, 0);
